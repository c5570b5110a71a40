/*
 * Catches logged exceptions and separates a fixed list of tolerated errors from real crashes.
 * HandleLog stores the formatted message and stack in a shared static string. A tolerated error is
 * only reported to the server; any other exception flags the game as crashed, shows the crash
 * dialog and reports it. The cancel and submit handlers both end in Quit. HandleSubmitClick first
 * opens a support link filled with device details and that stored crash text, so it is meant to
 * run after HandleLog has recorded an exception; otherwise the stack placeholder gets an empty
 * string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Prime31;

public class cCrashController {

static AppstateHelper refs;
/// <summary>
/// Substrings that mark tolerated exceptions. Matching ignores case, so entries may be written in
/// any casing.
/// </summary>
static string[] knownIssues = new string[]{"AndroidJavaException: java.lang.RuntimeException: Package manager has died",
        "GA_archive","Tapjoy","MiniJSON","PlayGameServices.isSignedIn","UnityEngine.Cloud.Analytics","AdColony.AndroidPause"};
/// <summary>
/// Text of the most recent exception. Every exception overwrites it, tolerated or not, and
/// HandleSubmitClick reads it later.
/// </summary>
static string wholeCrashLog = string.Empty;
	
	public static void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Only exceptions are handled; errors, warnings and asserts pass through untouched.
		if(type == LogType.Exception)
		{
            wholeCrashLog = string.Format("Stack Trace: {0}, {1}", logString, stackTrace);
            if (IsKnownIssue(wholeCrashLog)) {
                // A tolerated error is reported under its own code and the game keeps running
                // without the dialog.
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.KnownIssueException, wholeCrashLog);
            } else {
                AppstateHelper.gameCrshed = true;
                string crashMessage = "An unexpected error occured! Please restart your game";
                // The disk-full check looks at the message alone and is case-sensitive, unlike the
                // known-issue match.
                if (logString.Contains("IOException: Disk full"))
    	        {
    		        crashMessage = "Disk full. Please free up some disk space and try again";
    	        }
    
    	        refs = GameObject.Find("permanentUI").GetComponent<AppstateHelper>();
    	        refs.crashLabel.text = crashMessage;
                cLoadingView.Hide();
    	        refs.crashDialogue.SetActive(true);

                // Every non-tolerated exception is sent with this same crash code, whatever its
                // type.
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.NullReferenceCrash, wholeCrashLog);
            }
		}
	}

    static bool IsKnownIssue(string wholeCrashLog)
    {
        bool isKnown = false;
        // Both sides are lowercased on each pass, and the first entry found anywhere in the text
        // ends the search; e.g. a trace containing "minijson" matches "MiniJSON".
        for (int a = 0; a < knownIssues.Length; a++) {
            if (wholeCrashLog.ToLower().Contains(knownIssues[a].ToLower())) {
                isKnown = true;
                break;
            }
        }

        return isKnown;
    }
    
    public static void HandleCancelClick()
    {
        Quit();
    }
    
    public static void HandleSubmitClick(string feedbackType)
    {
        string platformString = "OS%3A%20" + WWW.EscapeURL(Application.platform.ToString()) + "%20(" + WWW.EscapeURL(SystemInfo.operatingSystem) + ")%0A";
        string versionString = "Version:%20" + gSimulation.releaseVersion + "%0A";
        string os = "Platform%3A%20" + gSimulation.platform + "%0A";
        string didString = "DID%3A%20" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "%0A";
        string langString = "Language:%20" + Application.systemLanguage.ToString() + "%0A";
        
        string subject = string.Format("{0}%20%7C%20{1}%20%7C%20{2}%20%7C%20{3}", "Farm Dozer: Coin Carnival".Replace(" ","%20"), gSimulation.platform, feedbackType, cUtils.GetSpenderCategory());
        string deviceString = "Device:%20" + WWW.EscapeURL(SystemInfo.deviceModel) + "%0A";
        string memory = "Memory:%20" + SystemInfo.systemMemorySize + "%0A";
        string graphics = "GPU:%20" + WWW.EscapeURL(SystemInfo.graphicsDeviceVendor) + "%20" + WWW.EscapeURL(SystemInfo.graphicsDeviceName) + "%20" + SystemInfo.graphicsMemorySize + "%0A";
        string questString = "Quest:%20" + cMasterPrefs.Instance.CurrentQuestCard.ToString() + "%0A";
        string levelString = "Level%3A%20" + cMasterPrefs.Instance.Level.ToString() + "%0A";
        string appRatedString = "Rated:%20" + cMasterPrefs.Instance.AppReviewed + "%0A";
        string facebookName = "Facebook%20Name:%20" + WWW.EscapeURL(gSimulation.fbUserName).Replace("+","%20") + "%0A";
        // EscapeURL turns spaces into '+', so '+' is swapped for %20 here and in the graphics,
        // platform and Facebook fields. The two extra passes catch any literal space or newline
        // that is left.
        string callStack = WWW.EscapeURL(wholeCrashLog).Replace("+", "%20");
        
        callStack = callStack.Replace(" ","%20");
        callStack = callStack.Replace("\n", "%20");
        
        graphics = graphics.Replace("+", "%20");
        platformString = platformString.Replace("+", "%20");
        
        // The template holds underscore-delimited placeholders. A placeholder missing from the
        // template is simply not used, and one that appears twice is filled both times.
        string linkString = gSimulation.crashMailTo;
        linkString = linkString.Replace("_Facebook_",facebookName);
        linkString = linkString.Replace("_Language_",langString);
        linkString = linkString.Replace("_Device_",deviceString);
        linkString = linkString.Replace("_Quest_",questString);
        linkString = linkString.Replace("_Subject_",subject);
        linkString = linkString.Replace("_OS_", platformString);
        linkString = linkString.Replace("_Version_", versionString);
        linkString = linkString.Replace("_Platform_",os);
        linkString = linkString.Replace("_DID_",didString);
        linkString = linkString.Replace("_Level_",levelString);
        linkString = linkString.Replace("_Rated_",appRatedString);
        linkString = linkString.Replace("_Memory_",memory);
        linkString = linkString.Replace("_GPU_",graphics);
        linkString = linkString.Replace("_CALLSTACK_",callStack);
        
        Application.OpenURL(linkString);
        // Quit runs straight after OpenURL, so the link is handed off before the app exits.
        Quit();
    }
    
    static void Quit() {
        Application.Quit();
    }
}
