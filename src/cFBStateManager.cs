/*
 * Runs the Facebook login on Android and keeps the player's saved progress in step with a game
 * server, using the XP total as the deciding value. Login subscribes to the session events, and a
 * successful session leads to getMe. Its callback stores the profile fields, fetches the profile
 * picture and checks the Facebook id against the locally saved one. When the ids agree, the server
 * XP is requested. getServerXpCallback then either pushes local state, when local is ahead, or
 * offers a retrieve, when the server is ahead. A retrieve downloads the server state, clears the
 * tables, reloads the main scene and saves to disk when loading ends. All state is static;
 * Instance exists only to run the reload coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class cFBStateManager : MonoBehaviour
{
    public static cFBStateManager Instance;
    private static string profilePicturePath;
    private static string userPictureURL = string.Empty;
    public static string fbId = string.Empty;
    public static string fbName = "unknown";
    public static string fbEmail = "unknown";
    public static string fbUserName = "unknown";
    /// <summary>
    /// This holds the last XP known to be on the server. SaveStatOnServer and GetServerState
    /// compare it with the local XP to decide whether to upload or download.
    /// </summary>
    public static int UserXpOnServer = 1;
    private static bool isNewUser;
    /// <summary>
    /// Set only by a successful interactive login. It limits the retrieve dialog to logins made in
    /// this session.
    /// </summary>
    public static bool UserLoggedInThisSession = false;

    void Awake()
    {
        Instance = this;
        // Instance must exist before ReloadMainScene runs, because that method starts its
        // coroutine on it. DontDestroyOnLoad keeps it alive through the scene reload that method
        // triggers.
        DontDestroyOnLoad(Instance);
    }

    public static bool IsUserLoggedIn()
    {
        return FacebookAndroid.isSessionValid();
    }
    public static void Initialize()
    {
		FacebookAndroid.init (true);
		
        // For an already valid session, the saved id is restored before the profile request. The
        // mismatch check in GetUsersFbInfoCallback then compares the saved id with the one
        // Facebook returns.
        if (IsUserLoggedIn() == true)
        {

			fbId = cMasterPrefs.Instance.UserFbId;
            GetUsersFBInfo();
            cAnalyticsInterface.FacebookConnected();
        }

    }

    public static void GetUsersFBInfo()
    {
		Facebook.instance.getMe( GetUsersFbInfoCallback );
    }

    public static void LoginUser()
    {
        cHudDialogs.ShowFBLoadingDialog();
		// Both handlers are removed again by whichever one fires first. This stops a later login
		// from adding them twice.
		FacebookManager.sessionOpenedEvent += LoginCallbackSuccess;
		FacebookManager.loginFailedEvent += LoginCallbackFailure;
		FacebookAndroid.loginWithReadPermissions( new string[]{ "email" } );
    }

    private static void completionHandlerWP(string error, object result)
    {
        Debug.Log("completionHandlerWP");
        if (error != null)
        {
            Debug.Log(error);
            Debug.Log(error);
        }
        else
        {
            Debug.Log("result");
            Debug.Log(Json.encode(result));
        }
    }

    public static void GetUsersFbInfoCallback(string error, FacebookMeResult usersData)
    {
		if (string.IsNullOrEmpty(error) && usersData != null)
        {
			// Empty fields fall back to "unknown", but fbId is copied as returned.
			fbName = string.IsNullOrEmpty(usersData.name) ? "unknown" : usersData.name;
            gSimulation.fbUserName = fbName;
			fbUserName = string.IsNullOrEmpty(usersData.username) ? "unknown" : usersData.username;
			fbEmail = string.IsNullOrEmpty(usersData.email) ? "unknown" : usersData.email;
			fbId = usersData.id;

            DldUsersDP();

            //need to make sure nothing is saved locally when a new user logs in
            if ((string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)) || (cMasterPrefs.Instance.UserFbId.Equals(fbId)))
            {
                cMasterPrefs.Instance.UserFbId = fbId;
                cServerController.Instance.GetServerXp(fbId);
            }
            else
            {
                UsersMisMatch();

            }
            

        }
        else
        {
            Debug.Log("Error");
            LogoutUserOnError();
            cHudDialogs.ShowFBErrorDialog("Unable to connect facebook!" + error, "Error!");

        }
    }

    private static void UsersMisMatch()
    {
        LogoutUserOnError();
        cHudDialogs.ShowFBErrorDialog("This game is already registered with another facebook account.", "Error!");

    }

    private static void DldUsersDP()
    {
		if( !string.IsNullOrEmpty( fbId ) )
		{
			Facebook.instance.fetchProfileImageForUserId( fbId, DpDownloadComplete );

        }
        else
        {
            DpDownloadComplete(null);
        }
    }

    /// <summary>
    /// This also receives null when there is no id. The menu is redrawn only when it is open, so
    /// that the picture or its absence appears.
    /// </summary>
    private static void DpDownloadComplete(Texture2D result)
    {
        gSimulation.fbImage = result;
        if (gSimulation.isMenuOpened)
        {
            cMainMenu.ShowMenuDialog();
        }
    }

    public static void LoginCallbackSuccess()
    {
        UserLoggedInThisSession = true;
		FacebookManager.sessionOpenedEvent -= LoginCallbackSuccess;
		FacebookManager.loginFailedEvent -= LoginCallbackFailure;
        cHudDialogs.CloseFBDlg();
		GetUsersFBInfo();

        cAnalyticsInterface.FacebookConnected();
    }

    public static void LoginCallbackFailure( Prime31.P31Error error)
    {
		FacebookManager.loginFailedEvent -= LoginCallbackFailure;
		FacebookManager.sessionOpenedEvent -= LoginCallbackSuccess;
        cHudDialogs.CloseFBDlg();
        cHudDialogs.ShowFBErrorDialog("Unable to connect facebook!" + error.message, "Error!");
    }

    public static void CreateUserOnServer()
    {
        // Passes 0 where the other upload calls pass 1.
        cServerController.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 0, fbUserName);
    }

    /// <summary>
    /// Clears the stored Facebook id and the cached name and picture before the logout. A later
    /// login is then treated as a device with no linked account.
    /// </summary>
    public static void LogoutUserOnError()
    {
        cLoadingView.Hide();
        gSimulation.fbImage = null;
        gSimulation.fbUserName = null;
        cMainMenu.shouldShowRetrieveBtn = false;
        cMasterPrefs.Instance.UserFbId = string.Empty;

		FacebookAndroid.logout();

        if (gSimulation.isMenuOpened)
        {
            cMainMenu.ShowMenuDialog();
        }
    }

    public static void getServerXpCallback(int serverXp, int level)
    {

        UserXpOnServer = serverXp;
        Debug.Log("UserXpOnServer :" + UserXpOnServer);
        Debug.Log("cMasterPrefs.Instance.XP:" + cMasterPrefs.Instance.XP);

        // Equal XP values cause nothing. For example, with server 120 and local 150 the local
        // state is uploaded. With server 200 and local 150 the retrieve button is enabled with the
        // server level.
        if (serverXp < cMasterPrefs.Instance.XP)
        {
            cServerController.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
        }
        else if (serverXp > cMasterPrefs.Instance.XP)
        {
            cMainMenu.shouldShowRetrieveBtn = true;
            cMainMenu.usersServerLevel = level;
            cMainMenu.UpdateRetrieveBtn();

            if (UserLoggedInThisSession)
            {
                // only show dlg if this was a fb login
                cHudDialogs.ShowFbRetrieveDialog(level);
            }


        } 

    }

    public static void UpdateServerXpVariable()
    {
        UserXpOnServer = cMasterPrefs.Instance.XP;
    }

    public static void SaveStatOnServer()
    {
        Debug.Log("SaveStateOnServer");

        // The upload happens only while a session is valid and the last known server XP is below
        // the local XP. After ReloadMainScene sets the two equal, no upload happens until local XP
        // grows.
        if (IsUserLoggedIn() && UserXpOnServer < cMasterPrefs.Instance.XP)
        {
            Debug.Log("SaveStateOnServer 1");

            cServerController.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
        }

    }

    /// <summary>
    /// The ordering matters here. The tables are cleared before the loaded data fills the
    /// preference objects, the master prefs are rebuilt from them, and the scene is then reloaded.
    /// The merged state is sent back last.
    /// </summary>
    public static void GetServerStateCallbackSuccessXml(mPlayerJson jsonPlayer, Dictionary<string, object> data)
    {
        ClearTableItemsAndHideRtvBtn();

        //old server implementation
        cPlayerPrefs.InitializeOldPrefsObjectsIfNull();
        gPlayer.storedPrizes.LoadPrizesFromServerResponse(data);
        cPlayerPrefs.LoadPrefsFromServerResponse(jsonPlayer, data);
        cMasterPrefs.Instance.RepopulateAllMasterPrefs();

        ReloadMainScene();

        SendUpdatedJsonStateToServer();

    }

    static private void SendUpdatedJsonStateToServer()
    {
        cServerController.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
    }

    public static void GetServerStateCallbackSuccessJson(string jsonDataString)
    {
        Debug.Log("Hello");
        string result = cMasterPrefs.Instance.SetStateFromServerJson(jsonDataString);
        // An empty result means the state was applied. "Server State Outdated." also reloads the
        // scene, but then sends the local state back up. The id-mismatch text logs out, and any
        // other text is reported as a parse failure along with the id.
        if ((result == string.Empty) || (result == "Server State Outdated."))
        {
            ClearTableItemsAndHideRtvBtn();
            ReloadMainScene();
            if (result == "Server State Outdated.")
            {
                SendUpdatedJsonStateToServer();
            }
        }
        else if ( result == "local and server facebook Ids mismatch.")
        {
            UsersMisMatch();
        }
        else
        {
            cServerController.GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, result + fbId);
        }
    }

    private static void ClearTableItemsAndHideRtvBtn()
    {
        cMainMenu.shouldShowRetrieveBtn = false; // or it shows up in new game
        gSimulation.tableItems_Ocean.Clear();
        gSimulation.tableItems_Jungle.Clear();
    }

    private static void ReloadMainScene()
    {
        // Setting the server XP to the local XP marks the two as in step after the download. This
        // stops GetServerState or SaveStatOnServer from acting again at once.
        UpdateServerXpVariable();
        cUI.ForceLoadMainScene();
        // The coroutine is started by its name, which reaches this private instance method on the
        // persistent Instance.
        Instance.StartCoroutine("HideLoadingViewAfterSceneLoad");

    }

    private IEnumerator HideLoadingViewAfterSceneLoad()
    {
        // This waits one frame at a time until the scene load finishes. Only then are the pools
        // built and the downloaded state written to disk, so they belong to the new scene.
        while (Application.isLoadingLevel)
        {
            yield return 0;
        }

        cLoadingView.Hide();
        cPool.InitializeNeededPools();
        cMasterPrefs.Instance.WriteToDisk(); // when server state is writtent to the arrays we need to SAVE IT!
    }

    public static void GetServerState()
    {
        // When local progress is ahead of the last known server XP, nothing is downloaded. The
        // retrieve button is hidden instead, so older server data cannot replace newer local data.
        if (UserXpOnServer < cMasterPrefs.Instance.XP)
        {
            cMainMenu.shouldShowRetrieveBtn = false;
            cMainMenu.UpdateBottomBanner();
            return;
        }

        cLoadingView.Show();
        cServerController.Instance.GetServerState(fbId);
    }

    /// <summary>
    /// A player who is not logged in goes through LoginUser first. The XP comparison that follows
    /// may then raise the retrieve dialog.
    /// </summary>
    public static void Retrieve()
    {
        if (IsUserLoggedIn() == true)
        {
            GetServerState();
        }
        else
        {
            LoginUser();
        }
    }

}
