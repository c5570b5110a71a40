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
		// Pausing saves the prefs; without it the 321 coins would not reach the next start.
		FrameLoop.Pause(true);
		FrameLoop.Quit();

		TestGame.Boot(folder: folder);
		// Each start adds one to the session number.
		Assert.Equal(2, cMasterPrefs.Instance.SessionNumber);
		Assert.Equal("321", cHud.coinText.text);
	}

	[Fact]
	public void FramesTickTheRegenTimer()
	{
		TestGame.Boot();
		// At 30 frames a second this is 3 s; the 2 s that follow must change the shown countdown.
		FrameLoop.Run(3 * 30);
		string before = cHud.regenText.text;
		FrameLoop.Run(2 * 30);
		Assert.NotEqual(before, cHud.regenText.text);
	}

	[Fact]
	public void RegenGivesACoinUnderTheMostAndTimeAwayGivesCoinsAndTheWelcomeBack()
	{
		string folder = TestGame.Boot();
		cMasterPrefs.Instance.Coins = 10;
		// The timer is set to a full period, so exactly one coin falls in rate + 3 seconds.
		gSimulation.regenTimer = cData.GetOnlineRegenRate();
		FrameLoop.Run((cData.GetOnlineRegenRate() + 3) * 30);
		Assert.Equal(11, cMasterPrefs.Instance.Coins);
		Assert.Equal("11", cHud.coinText.text);
		cMasterPrefs.Instance.Coins = cData.GetRegenMax();
		FrameLoop.Run((cData.GetOnlineRegenRate() + 3) * 30);
		// At the most, regen adds nothing.
		Assert.Equal(cData.GetRegenMax(), cMasterPrefs.Instance.Coins);

		// a resume after five offline regen times away
		cMasterPrefs.Instance.Coins = 10;
		FrameLoop.Pause(true);
		// Moving the away stamp back by five offline periods gives 5 coins: 10 becomes 15.
		PlayerPrefs.SetInt(cGameStart.awayStampKey, PlayerPrefs.GetInt(cGameStart.awayStampKey, 0) - 5 * cData.GetOfflineRegenRate());
		FrameLoop.Pause(false);
		Assert.Equal(15, cMasterPrefs.Instance.Coins);
		Assert.Equal(mHudDialogs.DialogId.welcomeBack, cHudDialogs.currentDialogId);
		Assert.Equal("5", cHudDialogs.refs.welcomeBackCoins.text);

		// a new launch after a quit long ago: up to the most
		FrameLoop.Quit();
		// 1000 periods would add far more than the most allows. Coins stop at the most, and the
		// welcome back shows the most minus the 15 the player already held.
		PlayerPrefs.SetInt(cGameStart.awayStampKey, PlayerPrefs.GetInt(cGameStart.awayStampKey, 0) - 1000 * cData.GetOfflineRegenRate());
		PlayerPrefs.Save();
		TestGame.Boot(folder: folder);
		Assert.Equal(cData.GetRegenMax(), cMasterPrefs.Instance.Coins);
		Assert.Equal(mHudDialogs.DialogId.welcomeBack, cHudDialogs.currentDialogId);
		Assert.Equal((cData.GetRegenMax() - 15).ToString(), cHudDialogs.refs.welcomeBackCoins.text);
	}
}
