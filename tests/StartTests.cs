using UnityEngine;
using Xunit;

// The start: the boot object launches the game, the table scene opens the main screen, frames tick the HUD,
// pause saves, and the next start goes on from the saves.
public class StartTests
{
	[Fact]
	public void StartBootsToTheTableSceneAndTheNextStartGoesOnFromTheSaves()
	{
		string folder = TestGame.Boot();
		Assert.Equal("SceneJungle", Application.loadedLevelName);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), cHud.coinText.text);
		Assert.Equal("1", cHud.levelText.text);
		Assert.Equal(1, cMasterPrefs.Instance.SessionNumber);

		cMasterPrefs.Instance.Coins = 321;
		FrameLoop.Pause(true);
		FrameLoop.Quit();

		TestGame.Boot(folder: folder);
		Assert.Equal(2, cMasterPrefs.Instance.SessionNumber);
		Assert.Equal("321", cHud.coinText.text);
	}

	[Fact]
	public void FramesTickTheRegenTimer()
	{
		TestGame.Boot();
		FrameLoop.Run(3 * 30);
		string before = cHud.regenText.text;
		FrameLoop.Run(2 * 30);
		Assert.NotEqual(before, cHud.regenText.text);
	}
}
