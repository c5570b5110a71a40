// Stand-in for NGUI (Tasharen): tweens and SpringPosition, run by their Update on the frame loop (Time.deltaTime).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Only Once is defined here, while NGUI's Style also has Loop and PingPong, so every tween in
	/// this stub stops and disables itself when it reaches its end.
	/// </summary>
	public enum Style { Once }
	/// <summary>
	/// NGUI's Method also offers EaseIn, EaseOut, EaseInOut and BounceOut; only Linear and BounceIn
	/// are eased here.
	/// </summary>
	public enum Method { Linear, BounceIn }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	bool mForward = true;

	// Like a tween added in the editor: from and to start at the current value, so a blank tween moves nothing.
	void Awake() { SetToCurrentValue(); }

	protected abstract void SetToCurrentValue();
	protected abstract void OnUpdate(float factor);

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		Sample();
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += mForward ? step : -step;
		bool done = mForward ? mFactor >= 1f : mFactor <= 0f;
		if (mFactor > 1f) mFactor = 1f;
		if (mFactor < 0f) mFactor = 0f;
		Sample();
		if (!done) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample()
	{
		float f = mFactor;
		if (method == Method.BounceIn) f = 1f - BounceOut(1f - f);
		OnUpdate(f);
	}

	static float BounceOut(float x)
	{
		const float n = 7.5625f, d = 2.75f;
		if (x < 1f / d) return n * x * x;
		if (x < 2f / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
		if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
		x -= 2.625f / d;
		return n * x * x + 0.984375f;
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}
}

// Fades the UIWidget on the same object (its alpha is kept here when there is none).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : mAlpha; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else mAlpha = value; }
	}

	protected override void SetToCurrentValue() { from = to = alpha; }
	protected override void OnUpdate(float f) { alpha = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void SetToCurrentValue() { from = to = value; }
	protected override void OnUpdate(float f) { value = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void SetToCurrentValue() { from = to = transform.localScale; }
	protected override void OnUpdate(float f) { transform.localScale = Lerp(from, to, f); }
}

// Eases the object towards target each frame, then stops at it.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public bool worldSpace;
	/// <summary>
	/// Kept but never read: Update always steps by Time.deltaTime, whereas NGUI's SpringPosition
	/// switches to real, unscaled time when this is set.
	/// </summary>
	public bool ignoreTimeScale;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 p = worldSpace ? transform.position : transform.localPosition;
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 d = new Vector3(target.x - p.x, target.y - p.y, target.z - p.z);
		if (d.x * d.x + d.y * d.y + d.z * d.z < 1e-6f) { t = 1f; enabled = false; }
		p = new Vector3(p.x + d.x * t, p.y + d.y * t, p.z + d.z * t);
		if (worldSpace) transform.position = p; else transform.localPosition = p;
	}
}
