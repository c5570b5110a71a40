/*
 * Tests for the engine-only scripts. Each test creates game objects, sets the script's public
 * fields, and advances time with FrameLoop.Run. At 30 frames a second, a time in seconds times 30
 * gives the frame count the test waits before it checks the object's state. Most tests call
 * FrameLoop.Reset first, so frame counts start from that test's own setup.
 */
using System.Text;
using UnityEngine;
using Xunit;

// The scripts that need nothing but the engine, run on the frame loop (30 frames a second).
public class EngineJobsTests
{
	/// <summary>
	/// Creates a new GameObject with the given name and returns the component of type T added to
	/// it, so each call gives a fresh object.
	/// </summary>
	static T Make<T>(string name = "obj") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void AnimateBoxesBlinksItsParentEveryFifthOfASecond()
	{
		FrameLoop.Reset();
		var boxes = Make<eAnimateBoxes>();
		boxes.parent = new GameObject("boxes");
		// At 30 frames a second, a fifth of a second is 6 frames. The parent is still shown after
		// 5 frames, hidden after 8 and shown again after 15.
		FrameLoop.Run(5);
		Assert.True(boxes.parent.activeSelf);
		FrameLoop.Run(3);
		Assert.False(boxes.parent.activeSelf);
		FrameLoop.Run(7);
		Assert.True(boxes.parent.activeSelf);
	}

	[Fact]
	public void CannonHitDestroysItsObjectAfterDestroyTime()
	{
		FrameLoop.Reset();
		var hit = Make<eCannonHit>();
		hit.destoryTime = 1f;
		GameObject go = hit.gameObject;
		// A destroy time of 1 second is 30 frames. After 25 frames the object remains; after 35 it
		// is gone. Unity's == on a destroyed object reports null, which is why this comparison
		// works.
		FrameLoop.Run(25);
		Assert.False(go == null);
		FrameLoop.Run(10);
		Assert.True(go == null);
	}

	[Fact]
	public void DisableLightHidesItsObjectAtStart()
	{
		FrameLoop.Reset();
		var light = Make<DisableLight>();
		Assert.True(light.gameObject.activeSelf);
		// One frame is enough for the start step to run and hide the object.
		FrameLoop.Run(1);
		Assert.False(light.gameObject.activeSelf);
	}

	[Fact]
	public void DozerGlowPulsesAllPowerBetweenItsBounds()
	{
		FrameLoop.Reset();
		var go = new GameObject("dozer");
		Material material = go.AddComponent<Renderer>().material;
		var glow = go.AddComponent<DozerGlow>();
		float low = float.MaxValue, high = float.MinValue;
		// 120 frames is 4 seconds of pulsing. The lowest and highest _AllPower values seen are
		// recorded.
		for (int i = 0; i < 120; i++)
		{
			FrameLoop.Run(1);
			float power = material.GetFloat("_AllPower");
			low = Mathf.Min(low, power);
			high = Mathf.Max(high, power);
		}
		// The power moves by changeRate/30 each frame, so the bounds allow an overshoot of up to
		// two such steps past maxStrength or minStrength.
		float stepChange = glow.changeRate / 30f;
		Assert.InRange(high, glow.maxStrength, glow.maxStrength + 2 * stepChange);
		Assert.InRange(low, glow.minStrength - 2 * stepChange, glow.minStrength);
		glow.Reset();
		Assert.Equal(glow.minStrength, material.GetFloat("_AllPower"));
	}

	[Fact]
	public void ShieldPropTurnsAfterItsDelayAndTheWallMovesToTargetX()
	{
		FrameLoop.Reset();
		var prop = Make<ShieldPropRotate>("prop");
		prop.rotTarget = 90f;
		prop.rotSpeed = 5f;
		prop.startDelay = 1f;
		var wall = Make<ShieldWallMove>("wall");
		wall.xSpeed = 3f;
		wall.targetX = 2f;
		// With a 1 second delay (30 frames), the prop has not turned after 20 frames. After 120
		// frames it is near its 90 degree target, and the wall has stopped within 0.1 of targetX.
		FrameLoop.Run(20);
		Assert.Equal(0f, prop.transform.eulerAngles.y, 2);
		FrameLoop.Run(100);
		Assert.InRange(prop.transform.eulerAngles.y, 85f, 90.01f);
		Assert.InRange(wall.transform.position.x, 2f, 2.1f);
		// Reset returns both the rotation and the x position to 0.
		prop.Reset();
		wall.Reset();
		Assert.Equal(0f, prop.transform.eulerAngles.y, 2);
		Assert.Equal(0f, wall.transform.position.x, 3);
	}

	[Fact]
	public void AnimateFovZoomsInToTargetOutToDefaultAndResets()
	{
		FrameLoop.Reset();
		var go = new GameObject("camera");
		Camera cam = go.AddComponent<Camera>();
		var fov = go.AddComponent<AnimateFOV>();
		// The first frame lets the component start with the camera at its default 60 degree view.
		// One ZoomIn then moves it by speed/30.
		FrameLoop.Run(1);
		fov.ZoomIn();
		Assert.Equal(60f - fov.speed / 30f, cam.fov, 3);
		// 400 calls are more than enough steps to reach the target, and the field of view stops
		// exactly on targetFOV.
		for (int i = 0; i < 400; i++)
			fov.ZoomIn();
		Assert.Equal(fov.targetFOV, cam.fov);
		fov.ZoomOut();
		Assert.Equal(fov.targetFOV + fov.speed / 30f, cam.fov, 3);
		// Zooming out moves the same step per call and stops at 60. Reset also puts back 60 from
		// any value, such as the 42 set here.
		for (int i = 0; i < 400; i++)
			fov.ZoomOut();
		Assert.Equal(60f, cam.fov);
		cam.fov = 42f;
		fov.Reset();
		Assert.Equal(60f, cam.fov);
	}

	[Fact]
	public void EventTimerShowsZeroInItsFourLabels()
	{
		FrameLoop.Reset();
		var timer = Make<eEventTimer>();
		timer.daysLbl = Make<UILabel>();
		timer.hoursLbl = Make<UILabel>();
		timer.minsLbl = Make<UILabel>();
		timer.secsLbl = Make<UILabel>();
		// After two frames, all four labels show "00".
		FrameLoop.Run(2);
		foreach (UILabel label in new[] { timer.daysLbl, timer.hoursLbl, timer.minsLbl, timer.secsLbl })
			Assert.Equal("00", label.text);
	}

	[Fact]
	public void FreeShopDialogCloseHidesDialogAndBlockerOnClick()
	{
		FrameLoop.Reset();
		var close = Make<eFreeShopDlgClose>();
		close.freeShopDlg = new GameObject("dlg");
		close.FreeShopBlocker = new GameObject("blocker");
		// SendMessage calls OnClick on the components of this object, as a UI click would, and
		// this hides both the dialog and the blocker.
		close.gameObject.SendMessage("OnClick");
		Assert.False(close.freeShopDlg.activeSelf);
		Assert.False(close.FreeShopBlocker.activeSelf);
	}

	[Fact]
	public void StringWriterWithEncodingReportsItsEncoding()
	{
		// Assert.Same checks that Encoding returns the very instance passed to the constructor.
		Assert.Same(Encoding.UTF8, new StringWriterWithEncoding(Encoding.UTF8).Encoding);
		Assert.Same(Encoding.Unicode, new StringWriterWithEncoding(Encoding.Unicode).Encoding);
	}
}
