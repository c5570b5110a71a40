/*
 * Tests for the game's online flows against the test studio server held by TestGame. That server
 * records users and their JSON state, purchases, device tokens and error reports, and it can hold
 * replies, release them or stop. Boot starts a new app run, and SignIn plays a Facebook login and
 * runs the frames its requests need. Assertions then read both the server's records and the game's
 * statics, such as cMasterPrefs.Instance, cFBStateManager and the HUD dialog references. Every
 * test must Boot first, and a second Boot with newServer false acts as another run or install of
 * the same player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Prime31;
using UnityEngine;
using Xunit;

// Issue 9 online jobs: Facebook login, the cloud save and its restore, the server posts, rate us.
public class OnlineTests
{
	/// <summary>
	/// Reads TestGame.server on every access, so after each Boot it refers to whichever server that
	/// run uses.
	/// </summary>
	static GameServer.StudioServer server { get { return TestGame.server; } }
	/// <summary>
	/// Errors collected by TestGame; several flows end by asserting this list is empty.
	/// </summary>
	static List<string> exceptions { get { return TestGame.exceptions; } }

	// A new app run as the game starts it, on the install in folder (a new one if null); newServer false keeps
	// the studio server of the last run (another install of the same player).
	static string Boot(string folder = null, bool newServer = true)
	{
		// Returns the folder that was booted, so a later Boot can start the same install again.
		folder = newServer ? TestGame.Boot(folder: folder) : TestGame.BootOnSameServer(folder);
		// the scene holds these hidden
		pUIHudDialogReferences d = cHudDialogs.refs;
		// Hiding these four objects up front lets each test assert that the flow under test is
		// what shows them.
		foreach (GameObject hidden in new[] { d.fbDialog, d.fbRetrieveDialog, d.retrieveBtn, cHud.refs.rateUsFairy })
			hidden.SetActive(false);
		return folder;
	}

	// The player taps the Facebook button (Retrieve) as the Facebook user id; the server answers.
	static void SignIn(string id)
	{
		// The fake Facebook user must be set before Retrieve, which is the call that starts the
		// login.
		Facebook.namedUser = new FacebookMeResult { id = id, name = "Ann Lee", username = "ann.lee", email = "ann@example.com" };
		cFBStateManager.Retrieve();
		// Three frames let the login and the server's reply run before the caller asserts.
		FrameLoop.Run(3);
	}

	static Dictionary<string, object> ServerState(string id)
	{
		// The server keeps each user's game state as a JSON string under "data". Json.NET returns
		// integer values in an object dictionary as long, which is why tests compare with values
		// such as 4321L.
		return JsonConvert.DeserializeObject<Dictionary<string, object>>(server.Users[id]["data"]);
	}

	/// <summary>
	/// Checks the error form of the Facebook dialog: shown, titled "Error!", with the given
	/// message, and with its loading indicator hidden.
	/// </summary>
	static void AssertFbError(string message)
	{
		Assert.True(cHudDialogs.refs.fbDialog.activeSelf);
		Assert.Equal("Error!", cHudDialogs.refs.fbTitle.text);
		Assert.Equal(message, cHudDialogs.refs.fbMessage.text);
		Assert.False(cHudDialogs.refs.fbLoading.activeSelf);
	}

	/// <summary>
	/// Checks every mark of a logged-out player: an empty stored id, no login, no user name, and no
	/// retrieve button.
	/// </summary>
	static void AssertLoggedOut()
	{
		Assert.Equal("", cMasterPrefs.Instance.UserFbId);
		Assert.False(cFBStateManager.IsUserLoggedIn());
		Assert.Null(gSimulation.fbUserName);
		Assert.False(cMainMenu.shouldShowRetrieveBtn);
	}

	[Fact]
	public void FacebookLoginCreatesTheUnknownUserOnTheServer()
	{
		Boot();
		SignIn("1001");
		Assert.Equal("1001", cMasterPrefs.Instance.UserFbId);
		Assert.Equal("Ann Lee", gSimulation.fbUserName);
		Assert.False(cHudDialogs.refs.fbDialog.activeSelf);
		Dictionary<string, string> user = server.Users["1001"];
		Assert.Equal("Ann Lee", user["username"]);
		Assert.Equal("ann@example.com", user["email"]);
		Assert.Equal("ann.lee", user["fb_username"]);
		Assert.Equal(cMasterPrefs.Instance.XP.ToString(), user["xp"]);
		Assert.Equal("1001", ServerState("1001")["MPK_USER_FB_ID"]);
		// The server's XP equals the local XP, so no retrieve dialog is offered.
		Assert.Equal(cMasterPrefs.Instance.XP, cFBStateManager.UserXpOnServer);
		Assert.False(cHudDialogs.refs.fbRetrieveDialog.activeSelf);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void FacebookLoginFailureShowsItsDialog()
	{
		Boot();
		// No Facebook user is set up by this test, so the login fails at once. Two more frames
		// show that nothing reached the server.
		cFBStateManager.Retrieve();
		AssertFbError("Unable to connect facebook!No Facebook user on this device.");
		Assert.Equal("", cMasterPrefs.Instance.UserFbId);
		FrameLoop.Run(2);
		Assert.Empty(server.Users);
	}

	[Fact]
	public void SavedStateComesBackOnAnotherInstall()
	{
		Boot();
		SignIn("1001");
		cMasterPrefs prefs = cMasterPrefs.Instance;
		prefs.Coins = 4321;
		cFBStateManager.SaveStatOnServer();
		FrameLoop.Run(2);
		Assert.NotEqual(4321L, ServerState("1001")["MPK_COINS_COUNT"]); // no XP gained: nothing to save
		prefs.Level = 6;
		// XP is set just past level 6's threshold, which makes this save go through. The level 6
		// later shown in the retrieve dialog comes from here.
		prefs.XP = gEconomy.levels[6].exp + 5;
		cFBStateManager.SaveStatOnServer();
		FrameLoop.Run(2);
		Assert.Equal(4321L, ServerState("1001")["MPK_COINS_COUNT"]);
		Assert.Equal(prefs.XP.ToString(), server.Users["1001"]["xp"]);

		// A second install on the same server starts with its own default coins. Logging in with
		// the same id finds the server ahead and offers the restore, showing level 6.
		string install = Boot(null, false);
		SignIn("1001");
		Assert.True(cHudDialogs.refs.fbRetrieveDialog.activeSelf);
		Assert.Equal("6", cHudDialogs.refs.fbRetrieveLevel.text);
		Assert.NotEqual(4321, cMasterPrefs.Instance.Coins);
		// Calling Retrieve again accepts the restore. LoadingView stays up until the frames run,
		// then the saved coins and level are applied and the jungle scene is loaded.
		cFBStateManager.Retrieve();
		Assert.True(GameObject.Find("LoadingView").activeSelf);
		FrameLoop.Run(3);
		Assert.Equal(4321, cMasterPrefs.Instance.Coins);
		Assert.Equal(6, cMasterPrefs.Instance.Level);
		Assert.Equal("SceneJungle", Application.loadedLevelName);
		Assert.False(GameObject.Find("LoadingView").activeSelf);
		Assert.False(cMainMenu.shouldShowRetrieveBtn);
		Assert.Empty(exceptions);

		// Booting the restored install once more shows that the restored values and the Facebook
		// id were written to its disk.
		Boot(install, false);
		Assert.Equal(4321, cMasterPrefs.Instance.Coins);
		Assert.Equal("1001", cMasterPrefs.Instance.UserFbId);
	}

	[Fact]
	public void AFacebookLoginLastsOnTheInstallUntilLogout()
	{
		string install = Boot();
		SignIn("1001");
		cMasterPrefs.Instance.XP = 300;
		cFBStateManager.SaveStatOnServer();
		FrameLoop.Run(2);
		// The run is quit before the same install boots again.
		FrameLoop.Quit();

		Boot(install, false);
		Assert.True(cFBStateManager.IsUserLoggedIn());
		Assert.Equal("1001", cFBStateManager.fbId);
		Assert.Equal(300, cFBStateManager.UserXpOnServer); // the start asked the server
		cMasterPrefs.Instance.XP = 400;
		cFBStateManager.SaveStatOnServer();
		FrameLoop.Run(2);
		Assert.Equal("400", server.Users["1001"]["xp"]);

		// After this logout, the next boot of the install no longer counts the player as logged
		// in.
		cFBStateManager.LogoutUserOnError();
		Boot(install, false);
		Assert.False(cFBStateManager.IsUserLoggedIn());
		Assert.Empty(exceptions);
	}

	[Fact]
	public void AnotherFacebookAccountOnARegisteredInstallIsLoggedOut()
	{
		string install = Boot();
		SignIn("1001");
		FrameLoop.Quit();
		Boot(install, false);
		// The install is already tied to 1001, so signing in as 2002 is refused. The player is
		// logged out, and no server user is made for 2002.
		SignIn("2002");
		AssertFbError("This game is already registered with another facebook account.");
		AssertLoggedOut();
		Assert.False(server.Users.ContainsKey("2002"));
	}

	[Fact]
	public void AFailedUserCreationLogsThePlayerOut()
	{
		Boot();
		// With the server stopped, requests get no reply.
		server.Stop();
		SignIn("1001");
		Assert.Equal("1001", cMasterPrefs.Instance.UserFbId); // no answer to get_xp: the game goes on quietly
		Assert.False(cHudDialogs.refs.fbDialog.activeSelf);
		// Creating the user directly, with the server still stopped, ends in the saving error and
		// a logout.
		cFBStateManager.CreateUserOnServer();
		FrameLoop.Run(2);
		AssertFbError("Internal server error occurred while saving your state. Try again later.");
		AssertLoggedOut();
	}

	[Fact]
	public void AServerErrorOnRetrieveEndsInItsDialogAndIsReported()
	{
		Boot();
		SignIn("1001");
		int coins = cMasterPrefs.Instance.Coins;
		// Removing the user makes the get-state request fail. The coins stay as they were, and the
		// failure is reported to the server's error log with the error code as a decimal string.
		server.Users.Remove("1001");
		cFBStateManager.Retrieve();
		FrameLoop.Run(2);
		AssertFbError("Internal server error occurred while getting your state. Try again later.");
		Assert.False(GameObject.Find("LoadingView").activeSelf);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);
		Assert.Equal(((int)gConstants.ErrorCodes.ErrorInServerResponseGetState).ToString(),
			JsonConvert.DeserializeObject<Dictionary<string, string>>(server.ErrorLog.Single())["type"]);
	}

	[Fact]
	public void AGameAheadOfTheServerIsSavedNotReplaced()
	{
		Boot();
		SignIn("1001");
		// A second run of the same player sets coins and XP above what the server holds before
		// logging in. The login then saves this state instead of offering a restore.
		Boot(null, false);
		cMasterPrefs.Instance.Coins = 777;
		cMasterPrefs.Instance.XP = 500;
		SignIn("1001");
		Assert.False(cHudDialogs.refs.fbRetrieveDialog.activeSelf);
		Assert.Equal("500", server.Users["1001"]["xp"]);
		Assert.Equal(777L, ServerState("1001")["MPK_COINS_COUNT"]);
		cMasterPrefs.Instance.XP = 600;
		// The retrieve button is forced on so the test can see Retrieve hide it. XP stays at 600,
		// so the local game is not replaced.
		cMainMenu.shouldShowRetrieveBtn = true;
		cMainMenu.UpdateRetrieveBtn();
		cFBStateManager.Retrieve();
		FrameLoop.Run(2);
		Assert.False(cHudDialogs.refs.retrieveBtn.activeSelf);
		Assert.Equal(600, cMasterPrefs.Instance.XP);
		Assert.False(GameObject.Find("LoadingView").activeSelf);
	}

	[Fact]
	public void ServerPostsCarryWhatTheGameBuilds()
	{
		Boot();
		cServerController.Instance.SetIAPData("coins_1");
		FrameLoop.Run(2);
		cServerController.Instance.SetDeviceTokenToServer("tok1", "13.3.0", "", "Google", "0");
		FrameLoop.Run(2);
		cServerController.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetIAPData, "bad data");
		FrameLoop.Run(2);

		Dictionary<string, string> iap = server.Iaps.Single();
		Assert.Equal("iap", iap["path"]);
		Assert.Equal("coins_1", iap["pid"]);
		// Without a login, the purchase is sent with the fb_id "unknown".
		Assert.Equal("unknown", iap["fb_id"]);
		Assert.Equal("Google", iap["platform"]);
		// The key is cUtils.Md5Sum of the fixed prefix followed by fb_id, pid and platform,
		// concatenated in that order.
		Assert.Equal(cUtils.Md5Sum("REQUEST_SIGNING_SALT_PLACEHOLDER" + "unknown" + "coins_1" + "Google"), iap["key"]);
		Dictionary<string, string> token = server.DeviceTokens.Single();
		Assert.Equal("tok1", token["device_token"]);
		Assert.Equal("0", token["old_device_token"]);
		Assert.Equal("13.3.0", token["game_version"]);
		// After the reply, the sent token is kept as the old token for the next post.
		Assert.Equal("tok1", cMasterPrefs.Instance.OldUserDeviceToken);
		Dictionary<string, string> report = JsonConvert.DeserializeObject<Dictionary<string, string>>(server.ErrorLog.Single());
		Assert.Equal(((int)gConstants.ErrorCodes.ErrorSetIAPData).ToString(), report["type"]);
		Assert.Equal("bad data", report["data"]);
		Assert.Equal("Google", report["platform"]);
		Assert.Equal("13.3.0", report["version"]);
	}

	[Fact]
	public void ADeviceTokenSentWhileOneIsInFlightIsDropped()
	{
		Boot();
		cServerController.Instance.SetDeviceTokenToServer("tok1", "13.3.0", "", "Google", "0");
		// This call comes while tok1 is still waiting for its reply, so only tok1 reaches the
		// server.
		cServerController.Instance.SetDeviceTokenToServer("tok2", "13.3.0", "", "Google", "0");
		FrameLoop.Run(2);
		Assert.Equal("tok1", server.DeviceTokens.Single()["device_token"]);
		// Once tok1 has been answered, a new token naming tok1 as the old one goes through.
		cServerController.Instance.SetDeviceTokenToServer("tok2", "13.3.0", "", "Google", "tok1");
		FrameLoop.Run(2);
		Assert.Equal("tok2", server.DeviceTokens.Last()["device_token"]);
	}

	// CheckStatus, then the frames of the 3 seconds it waits (and a few more): is the rate-us fairy up?
	static bool RateUsShown()
	{
		cRateUs.Instance.CheckStatus();
		// 85 frames is about 2.83 seconds, still short of 3, so the fairy must be hidden. After 10
		// more frames, about 3.17 seconds, the result is read.
		FrameLoop.Run(85);
		Assert.False(cHud.refs.rateUsFairy.activeSelf);
		FrameLoop.Run(10);
		return cHud.refs.rateUsFairy.activeSelf;
	}

	[Fact]
	public void TheTimeOutDropsARequestThatDoesNotAnswer()
	{
		Boot();
		SignIn("1004");
		server.Users["1004"]["xp"] = "77";
		// In the first pass, the held reply is released after two frames and its XP of 77 is
		// applied. In the second pass, ten seconds go by first, and the late reply leaves the
		// sentinel value 1 in place.
		foreach (bool timeOut in new[] { false, true })
		{
			cFBStateManager.UserXpOnServer = 1;
			server.Hold = true;
			cServerController.Instance.GetServerXp("1004");
			FrameLoop.Run(2);
			if (timeOut)
				TenSecondsGo();
			server.Release();
			FrameLoop.Run(3);
			Assert.Equal(timeOut ? 1 : 77, cFBStateManager.UserXpOnServer);
		}

		// a state save that timed out does not refuse the next one
		server.Hold = true;
		cMasterPrefs.Instance.XP = 300;
		cServerController.Instance.SetCurrentStateOnServer("1004", "", "", 1, "");
		TenSecondsGo();
		server.Release();
		FrameLoop.Run(3);
		cMasterPrefs.Instance.XP = 400;
		cServerController.Instance.SetCurrentStateOnServer("1004", "", "", 1, "");
		FrameLoop.Run(2);
		// The XP of 400 arrives even though the previous save timed out.
		Assert.Equal("400", server.Users["1004"]["xp"]);

		// two requests at once: each gets its answer
		cFBStateManager.UserXpOnServer = 1;
		cServerController.Instance.GetServerXp("1004");
		cServerController.Instance.SetDeviceTokenToServer("tok1", "13.3.0", "1004", "Google", "0");
		FrameLoop.Run(3);
		Assert.Equal(400, cFBStateManager.UserXpOnServer);
		Assert.Equal("tok1", cMasterPrefs.Instance.OldUserDeviceToken);
	}

	static void TenSecondsGo()
	{
		// With a step of 1 second, 11 frames are 11 seconds, past the ten-second time-out. The
		// finally block puts back the 30 frames a second rate even if Run throws.
		FrameLoop.step = 1f;
		try { FrameLoop.Run(11); } finally { FrameLoop.step = 1f / 30f; }
	}

	[Fact]
	public void RateUsFairyComesAfterTheLevelCount()
	{
		Boot();
		cMasterPrefs.Instance.Level = 10;
		// Level 10 alone is enough to show the fairy.
		Assert.True(RateUsShown());
	}

	[Fact]
	public void RateUsFairyComesAfterTheSessionCount()
	{
		Boot();
		cMasterPrefs.Instance.Level = 9;
		cMasterPrefs.Instance.SessionNumber = 4;
		// At level 9, session 4 is not enough and session 5 is.
		Assert.False(RateUsShown());
		cMasterPrefs.Instance.SessionNumber = 5;
		Assert.True(RateUsShown());
	}

	[Fact]
	public void RateUsFairyNeverComesOnceReviewedOrRefused()
	{
		Boot();
		cMasterPrefs.Instance.Level = 10;
		// Both statuses are tried in turn; neither lets the fairy show.
		foreach (string status in new[] { cRateUs.AppReviewd, cRateUs.NeverReview })
		{
			cMasterPrefs.Instance.SetReviewStatus(status);
			Assert.False(RateUsShown());
		}
	}

	[Fact]
	public void RateUsLaterWaitsFiveSessions()
	{
		Boot();
		cMasterPrefs.Instance.Level = 10;
		// Review-later was chosen in session 1. Session 5, four sessions on, is still too early,
		// while session 6, five on, shows the fairy.
		cMasterPrefs.Instance.SetReviewStatus(cRateUs.ReviewLater);
		cMasterPrefs.Instance.RateUsSessionNumber = 1;
		cMasterPrefs.Instance.SessionNumber = 5;
		Assert.False(RateUsShown());
		cMasterPrefs.Instance.SessionNumber = 6;
		Assert.True(RateUsShown());
	}
}
