/*
 * Boots the game through TestGame and checks two things: the analytics lines the game writes to
 * the captured log, and how thrown or logged exceptions are handled. Handled means the crash
 * dialog and label, the JSON report posted to the test server's error log, and the support mail or
 * quit that the dialog's buttons trigger. Each test starts from its own Boot, so no state carries
 * over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Analytics events written to the log, and the crash handler the start registers (issue 9).
public class AnalyticsCrashTests
{

	/// <summary>
	/// Reaches the crash handler's component on the permanentUI object, which holds the crash
	/// dialog and its label.
	/// </summary>
	static AppstateHelper CrashKit()
	{
		return GameObject.Find("permanentUI").GetComponent<AppstateHelper>();
	}

	/// <summary>
	/// Parses the newest error-log entry as a flat JSON object of strings and returns its "type"
	/// field. Last() throws when the log is empty, so call this only after a report was expected.
	/// </summary>
	static string ReportType()
	{
		return JsonConvert.DeserializeObject<Dictionary<string, string>>(TestGame.server.ErrorLog.Last())["type"];
	}

	[Fact]
	public void EventsTheGameSendsReachTheLogWithTheirParameters()
	{
		TestGame.Boot();
		Assert.Contains("UA custom event: Platform {platform=Google}", TestGame.log);
		Assert.Contains(TestGame.log, l => l.StartsWith("UA custom event: Game Open {Game_Level=1, quest_Level="));
		cUI.SetUI(cUI.UI.options);
		Assert.Contains("UA custom event: Settings UI Open {}", TestGame.log);
		// Pause sends OnApplicationPause(true) to the scripts on active objects. The dropped-coins
		// event is expected from that message alone, with no frame run.
		FrameLoop.Pause(true);
		Assert.Contains("UA custom event: 0 Coins Dropped {Coins_Count=0}", TestGame.log);
	}

	[Fact]
	public void EveryKindOfEventKeepsItsValues()
	{
		TestGame.Boot();
		cAnalyticsInterface.BankIAPSuccess("coins_1", 1.99f, 100, "receipt1", "sig1");
		Assert.Contains(TestGame.log, l => l.StartsWith("Analytics event: BankIAPSuccess {IAP_Item=coins_1, IAP_Item_Price=1.99, Sender="));
		// The business event carries the price in cents: 1.99 becomes 199.
		Assert.Contains("GA business event: BankIAPSuccess coins_1, 199 USD, receipt receipt1, signature sig1", TestGame.log);
		cAnalyticsInterface.PlayAreaNextPrizeOpen();
		Assert.Contains("Analytics event: PlayArea:NextPrize:Open", TestGame.log);
		Assert.Contains("GA design event: PlayArea:NextPrize:Open ", TestGame.log);
		cAnalyticsInterface.UserPaid();
		Assert.Contains("GA design event: User:Paid Level, 1", TestGame.log);
		cAnalyticsInterface.RateUs("Later");
		Assert.Contains("Unity Analytics event: ReviewRequest {Status=Later}", TestGame.log);
	}

	[Fact]
	public void AnExceptionShowsTheCrashDialogAndIsReported()
	{
		TestGame.Boot();
		Debug.LogException(new InvalidOperationException("boom"));
		// Two frames run before the checks, so that anything the handler leaves to Update,
		// coroutines or Invoke timers has had its turn.
		FrameLoop.Run(2);
		Assert.True(AppstateHelper.gameCrshed);
		Assert.True(CrashKit().crashDialogue.activeSelf);
		Assert.Equal("An unexpected error occured! Please restart your game", CrashKit().crashLabel.text);
		// The report type is the error code's integer value written as a string.
		Assert.Equal(((int)gConstants.ErrorCodes.NullReferenceCrash).ToString(), ReportType());
		Assert.Contains("InvalidOperationException: boom", TestGame.server.ErrorLog.Last());
	}

	[Fact]
	public void DiskFullGetsItsOwnMessage()
	{
		TestGame.Boot();
		// Calls the handler directly with a message, a stack and a log type, the way a log
		// callback would.
		cCrashController.HandleLog("IOException: Disk full", "at Save()", LogType.Exception);
		Assert.Equal("Disk full. Please free up some disk space and try again", CrashKit().crashLabel.text);
	}

	[Fact]
	public void AKnownIssueIsOnlyReported()
	{
		TestGame.Boot();
		cCrashController.HandleLog("Exception: bad token", "at MiniJSON.Json.Parse()", LogType.Exception);
		FrameLoop.Run(2);
		Assert.False(AppstateHelper.gameCrshed);
		Assert.Equal(((int)gConstants.ErrorCodes.KnownIssueException).ToString(), ReportType());
	}

	[Fact]
	public void ErrorsThatAreNotExceptionsAreLeftAlone()
	{
		TestGame.Boot();
		Debug.LogError("something odd");
		FrameLoop.Run(2);
		Assert.False(AppstateHelper.gameCrshed);
		Assert.Empty(TestGame.server.ErrorLog);
	}

	[Fact]
	public void SubmitOpensTheCrashMailAndQuits()
	{
		TestGame.Boot();
		cCrashController.HandleLog("Exception: boom", "at Frame()", LogType.Exception);
		cCrashController.HandleSubmitClick("Crash");
		string mail = Application.openedURLs.Last();
		// The mail is URL-escaped: "@" becomes %40, spaces become %20 and "|" becomes %7C.
		Assert.StartsWith("mailto:support%40studio.example?subject=Farm%20Dozer:%20Coin%20Carnival%20%7C%20Google%20%7C%20Crash", mail);
		Assert.Contains("Stack%20Trace%3A%20Exception%3A%20boom%2C%20at%20Frame()", mail);
		Assert.Contains("Version:%2013.3.0%0A", mail);
		Assert.Contains("Level%3A%201%0A", mail);
		// No word wrapped in underscores may be left anywhere in the mail.
		Assert.DoesNotMatch("_[A-Za-z]+_", mail);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void CancelOnlyQuits()
	{
		TestGame.Boot();
		cCrashController.HandleCancelClick();
		Assert.Empty(Application.openedURLs);
		Assert.True(Application.quitRequested);
	}
}
