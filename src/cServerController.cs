/*
 * Sends the game's player state, XP lookups, purchase receipts, device tokens and error reports to
 * HTTP endpoints, and routes each reply to handlers that update local state, show dialogs or
 * report bad data. Each public call builds a URL or signed form, starts a WWW request and then a
 * coroutine that waits on it. The coroutine claims currentRequest so Update can abandon the
 * request after a timeout. Replies are JSON dictionaries read through their "error" and "status"
 * keys. Failures feed into SendBadData, which posts a JSON report of its own outside the timeout
 * tracking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

#region Server Communication

/// <summary>
/// The static handlers below reach the running instance through
/// Singleton&lt;cServerController&gt;.Instance so they can call SendBadData and
/// StartCoroutine-based requests.
/// </summary>
public class cServerController : Singleton<cServerController>
{
    /// <summary>
    /// Path segments, each starting with a slash, appended after the user id on the GET urls built
    /// by GetServerXp and GetServerState.
    /// </summary>
    private string GET_RELEASE_VERSION;
    private string GET_APP_ID;
	/// <summary>
	/// Timeouts in seconds, compared against Time.time in Update; the state fetch allows 20 and the
	/// others 10, with device-token and receipt calls reusing TIME_OUT_SET_IADATA.
	/// </summary>
	private const float TIME_OUT_GET_XP = 10.0f;
	private const float TIME_OUT_GET_STATE = 20.0f;
	private const float TIME_OUT_SET_STATE = 10.0f;
	private const float TIME_OUT_SET_IADATA = 10.0f;
	private const float TIME_OUT_ERROR_LOG = 10.0f;
	/// <summary>
	/// Prefixed to the signed fields before hashing with cUtils.Md5Sum, and the resulting hash is
	/// sent as the form's "key" field.
	/// </summary>
	private const string REQUEST_SIGNING_SALT = "REQUEST_SIGNING_SALT_PLACEHOLDER";
	
	/// <summary>
	/// Guards that drop a repeat call while the same kind of request is pending; each is set before
	/// the request starts and cleared in its coroutine right after the wait and before the timeout
	/// check, so even an abandoned request frees the guard once it completes.
	/// </summary>
	private bool isSetServerStateInProgress = false;
	private bool isSetDeviceTokenInProgress = false;
	private bool isIAPVerficationInProgress = false;
	private bool isIAPSubmissionInProgress = false;

	/// <summary>
	/// currentRequest, startTime and timeOutTime describe one request at a time: every new call
	/// overwrites them, so Update times only the most recently started request, while
	/// timedOutRequests holds requests Update gave up on so their coroutines can exit without
	/// running callbacks.
	/// </summary>
	private WWW currentRequest;
	private List<WWW> timedOutRequests = new List<WWW>();
	private float startTime;
	private float timeOutTime;
	/// <summary>
	/// Kept apart from startTime so sending an error report doesn't reset the timing of the tracked
	/// request.
	/// </summary>
	private float startTimeErroLog;

    /// <summary>
    /// Example: with release version "2.1" the GET urls end in "/2.1" followed by the app id
    /// segment.
    /// </summary>
    public cServerController()
    {
        GET_RELEASE_VERSION = "/" + gSimulation.releaseVersion;
        GET_APP_ID = "/CP_Farm";
    }

	public void GetServerXp(string userId)
	{
		//no Fb permission so have only local state
		if(!cFBStateManager.IsUserLoggedIn())
			return;
		
		// Example: userId "42" gives SERVER_URL_USER + "get_xp/42" + the version segment + the app
		// id segment.
		string crestURL = gConstants.SERVER_URL_USER + "get_xp/" + userId + GET_RELEASE_VERSION + GET_APP_ID;
		WWW request = new WWW( crestURL );
		// Timing is set before StartCoroutine because the coroutine assigns currentRequest on its
		// first step, after which Update starts comparing the elapsed time against timeOutTime.
		startTime = Time.time;
		timeOutTime = TIME_OUT_GET_XP;
		StartCoroutine(GetXp( request ));
	}
	
	private IEnumerator GetXp(WWW www)
	{
		currentRequest = www;
		yield return www;
		// Remove returns true only if Update marked this request timed out; the reply is then
		// discarded with no callback, and removing it keeps the list from growing.
		if(timedOutRequests.Remove(www))
			yield break;
		
		// Clears the slot only if no newer request has taken it, so a later request's tracking
		// stays intact.
		if(currentRequest == www)
			currentRequest = null;
		// A null error means the transfer succeeded; server-level errors inside the body are still
		// checked by the success handler.
		if (www.error == null)
		{
			GetXpCallbackSuccess(www);
		}
		else 
		{
			GetXpCallbackFail(www);
		}
	}
	
	public void GetServerState(string userId)
	{
		//no Fb permission so have only local state
		if(!cFBStateManager.IsUserLoggedIn())
			return;
		
		string crestURL = gConstants.SERVER_URL_USER + "get_u/" + userId + GET_RELEASE_VERSION + GET_APP_ID;
		WWW request = new WWW( crestURL );
		startTime = Time.time;
		timeOutTime = TIME_OUT_GET_STATE;
		StartCoroutine(GetState( request ));
	}
	
	private IEnumerator GetState(WWW www)
	{
		currentRequest = www;
		yield return www;
		if(timedOutRequests.Remove(www))
			yield break;
		
		if(currentRequest == www)
			currentRequest = null;
		if (www.error == null)
		{
			GetServerStateCallbackSuccess(www);
		}
		else 
		{
			GetServerStateCallbackFail(www);
		}
	}

	/// <summary>
	/// Uploads the full local state as JSON with its hash as key, plus xp, level and identity
	/// fields, to ins_u/&lt;userId&gt;/&lt;queryType&gt;; queryType is passed on to both callbacks,
	/// where 0 makes failures log the user out.
	/// </summary>
	public void SetCurrentStateOnServer( string userId, string userName, string email, int queryType, string fbUserName )
	{
		// Returns silently when not logged in or while an upload is pending, so the caller gets no
		// signal that nothing was sent.
		if( !cFBStateManager.IsUserLoggedIn() || isSetServerStateInProgress)
			return ;
		
        isSetServerStateInProgress = true;

        string data = cMasterPrefs.Instance.GetStateJsonForServer();
        // Only the data field is hashed; xp, level, email and the other fields are sent without
        // being part of the key.
        string key = cUtils.Md5Sum(REQUEST_SIGNING_SALT + data);

        WWWForm form = new WWWForm();
        form.AddField( "data", data );
		form.AddField( "key", key );
		form.AddField( "xp", cMasterPrefs.Instance.XP.ToString() );
		form.AddField( "level", cMasterPrefs.Instance.Level.ToString() );
		form.AddField( "email", email );
        form.AddField( "username", userName );
		form.AddField( "app_version", gSimulation.releaseVersion);
		form.AddField( "fb_username", fbUserName);
        form.AddField( "app_id", "CP_Farm" );

		string requestURL = gConstants.SERVER_URL_USER + "ins_u/" + userId + "/" + queryType;
		WWW request = new WWW( requestURL, form );
		startTime = Time.time;
		timeOutTime = TIME_OUT_SET_STATE;
		StartCoroutine(SetState( request, queryType ));
	}
	
	private IEnumerator SetState(WWW www, int queryType)
	{
		currentRequest = www;
		yield return www;
		isSetServerStateInProgress = false;
		if(timedOutRequests.Remove(www))
			yield break;
		
		if(currentRequest == www)
			currentRequest = null;
		
		if (www.error == null) 
		{
			SetServerStateCallbackSuccess(www, queryType);	
		}
		else 
		{
			SetServerStateCallbackFail(www, queryType);
		}
    }

	/// <summary>
	/// Reports a purchased product id, signed over user id, product id and platform; an empty user
	/// id is sent as "unknown" here, while VerifyReceipt sends an empty string instead.
	/// </summary>
	public void SetIAPData(string productId)
	{
   		string userName = string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId) ? "unknown" : cMasterPrefs.Instance.UserFbId;;
        string requestUrl = gConstants.SERVER_URL_IAP;

        string token = cUtils.Md5Sum(REQUEST_SIGNING_SALT + userName + productId + gSimulation.platform.ToString());
        WWWForm form = new WWWForm();
        form.AddField("pid", productId);
		form.AddField("key", token);
        form.AddField("platform", gSimulation.platform.ToString());
		form.AddField("fb_id", userName);
        form.AddField("app_id", "CP_Farm");
        // The device id is URL-escaped before being added, so the form's own encoding is applied
        // on top of it.
        form.AddField("id_fa", WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));

        WWW request = new WWW(requestUrl, form);
        startTime = Time.time;
        timeOutTime = TIME_OUT_SET_IADATA;
        StartCoroutine(SetData(request));
    }

    /// <summary>
    /// Packs the error code as its integer value, the text and device and user details into a JSON
    /// object, and posts it as MessageBody with Action=SendMessage to ErrorReportingUrl; every
    /// failure branch in this class reports through here, and Update doesn't track these requests.
    /// </summary>
    public void SendBadData(gConstants.ErrorCodes errorCode, string data)
    {
        Debug.Log("send bad data error:" + data);
        Dictionary<string, string> requestDict = new Dictionary<string, string>();
        requestDict.Add("type", ((int)errorCode).ToString());
        requestDict.Add("data", data);
        requestDict.Add("platform", gSimulation.platform.ToString());
        requestDict.Add("os", "10.10");
        requestDict.Add("version", gSimulation.releaseVersion);
        requestDict.Add("device", SystemInfo.deviceModel.ToString());
        requestDict.Add("fb_id", cMasterPrefs.Instance.UserFbId);
        requestDict.Add("app_id", "CP_Farm");
        requestDict.Add("device_id", WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));

        string json = JsonConvert.SerializeObject(requestDict);

        WWWForm form = new WWWForm();
        form.AddField("Action", "SendMessage");
        form.AddField("MessageBody", json);

        // Read by the first step of SendBadState, which StartCoroutine runs straight away.
        startTimeErroLog = Time.time;
        WWW request = new WWW(cMasterPrefs.Instance.ErrorReportingUrl, form);
        StartCoroutine(SendBadState(request, errorCode));
    }

    private IEnumerator SendBadState(WWW www, gConstants.ErrorCodes errorCode)
    {
        // The check runs synchronously right after the stamp, so it only skips when the request
        // has already finished or more than TIME_OUT_ERROR_LOG seconds have passed; otherwise it
        // waits and logs the outcome, with no retry.
        if (www.isDone || (Time.time - startTimeErroLog) > TIME_OUT_ERROR_LOG)
        {
            yield break;
        }

        yield return www;

        if (www.error == null)
        {
            Debug.Log("error report sent success : " + www.text + " type: " + errorCode);
        }
        else
        {
            Debug.Log("error report error : " + www.error);
        }
    }

    private IEnumerator SetData(WWW www)
    {
        currentRequest = www;
        yield return www;
        if (timedOutRequests.Remove(www))
            yield break;

        if (currentRequest == www)
            currentRequest = null;

        if (www.error == null)
        {
            SetIAPDataCallbackSuccess(www);
        }
        else
        {
            SetIAPDataCallbackFail(www);
        }
    }

    /// <summary>
    /// Runs every frame; once the tracked request is pending longer than timeOutTime it goes into
    /// timedOutRequests and the slot is cleared, so each request is abandoned at most once.
    /// Example: a state fetch started at 5.0 s is abandoned on the first frame after 25.0 s.
    /// </summary>
    void Update()
    {
		if(currentRequest != null && !currentRequest.isDone && (Time.time - startTime) > timeOutTime)
		{
			timedOutRequests.Add(currentRequest);
			currentRequest = null;
		}
	}

	
	/// <summary>
	/// E10 asks cFBStateManager to create the user; an empty error with S1 reads u_xp and u_level
	/// from data; any other pair, or a throw from a missing key or bad number, shows a dialog and
	/// reports. Example: error "", status "S1", data {u_xp "120", u_level "3"} passes 120 and 3.
	/// </summary>
	void GetXpCallbackSuccess(WWW request)
	{
		int xp = -1;
		int level = 1;
		try
		{
			Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
			string serverResponseError = serverResponseDict["error"].ToString();
			string serverResponseStatus = serverResponseDict["status"].ToString();
			if (serverResponseError.Equals("E10"))
			{
				cFBStateManager.CreateUserOnServer();
			}
			else if (serverResponseError.Equals(string.Empty) && serverResponseStatus.Equals("S1"))
			{
				Dictionary<string, object> stateDictionary = serverResponseDict["data"] as Dictionary<string, object>;
				// Convert.ToInt32 throws FormatException on non-numeric text, which lands in the
				// catch and reports a parse exception.
				xp = Convert.ToInt32(stateDictionary["u_xp"].ToString());
				level = Convert.ToInt32(stateDictionary["u_level"].ToString());
				cFBStateManager.getServerXpCallback(xp, level);
			}
			else
			{
				string errorCode = gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() ;
				cHudDialogs.ShowFBErrorDialog(errorCode + "\nUnable to connect ExampleGames!", "Error!");
				string badErrorReport = "invalid server response on GetServerXp. Server response is : " + request.text;
				Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.InvalidServerResponseGetXp, badErrorReport);
			}
		}
		catch(Exception e)
		{
			string errorCode = gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() ;
			cHudDialogs.ShowFBErrorDialog(errorCode + "\nUnable to connect ExampleGames!", "Error!");
			string badErrorReport = "Exception at parsing server response on GetServerXp. Server response is : " + request.text +"\n exception::" +e.Message;
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ParseExceptionInServerResponseGetXp, badErrorReport);
		}
	}
	
	void GetXpCallbackFail(WWW request)
	{
	}
	
	/// <summary>
	/// Accepts any status when error is empty and hands data to ServerStateIsJson; a non-empty
	/// error or any exception ends in GetServerStateFailued, which also hides the loading view.
	/// </summary>
	static void GetServerStateCallbackSuccess(WWW request)
	{
		string badErrorReport = string.Empty;
		// versionType only appears in the exception report text.
		string versionType = "xml";
		try
		{
			Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
			string serverResponseError = serverResponseDict["error"].ToString ();
			string serverResponseStatus = serverResponseDict["status"].ToString ();
			
			if (serverResponseError.Equals(string.Empty))
			{
				Dictionary<string, object> user_data = serverResponseDict["data"] as Dictionary<string, object>;
				ServerStateIsJson(user_data);
			}
			else
			{
				badErrorReport = "Error in server response on GetState. Server response is : " + request.text;
				GetServerStateFailued(gConstants.ErrorCodes.ErrorInServerResponseGetState, badErrorReport);
			}
		}
		catch(Exception e)
		{
			badErrorReport = "Exception at parsing server" + versionType + " response on GetServerState. Server response is : " + request.text + "\n exception::" +e.Message;
			GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, badErrorReport);
		}
	}
		
	/// <summary>
	/// Deserializes user_data as XML into mPlayerJson with DTD processing prohibited and no
	/// resolver, so the reader won't load external entities. Results missing player or playerExt,
	/// or with xp below 2, are failures. Example: xp 1 reports ErrorServerLoadStateXpLessThanTwo
	/// and the state isn't applied.
	/// </summary>
	static void ServerStateIsXml(Dictionary<string, object> data)
	{
		string user_data = data["user_data"].ToString();
		XmlSerializer deserializer = new XmlSerializer(typeof(mPlayerJson));
		
		StringReader textReader = new StringReader(user_data);
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(textReader, readerSettings);
		mPlayerJson newState = (mPlayerJson)deserializer.Deserialize(xmlReader);
		if(newState == null || newState.player == null || newState.playerExt == null)
		{
			string badErrorReport = "Null Reference Error after Deserializeing GetUser server response with user id :" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateNull, badErrorReport);
		}
		else if(newState.player.xp < 2)
		{
			string badErrorReport = "Xp less than two in GetUser server response with user id :" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateXpLessThanTwo, badErrorReport);
		}
		else
		{
			cFBStateManager.GetServerStateCallbackSuccessXml(newState, data);
		}
	}
	
	/// <summary>
	/// An empty user_data string counts as a failure; a missing key or a null data dictionary
	/// throws, and GetServerStateCallbackSuccess catches that as a parse exception.
	/// </summary>
	static void ServerStateIsJson(Dictionary<string, object> data)
	{
		string user_json_data = data["user_data"].ToString();
		if(string.IsNullOrEmpty(user_json_data))
		{
			string badErrorReport = "Server sent empty response in GetUser" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, badErrorReport);
		}
		else
		{
			cFBStateManager.GetServerStateCallbackSuccessJson(user_json_data);
		}
	}
	
	/// <summary>
	/// Shared failure path for the state fetch: hides the loading view, shows the retry dialog and
	/// reports errorType with the given text.
	/// </summary>
	public static void GetServerStateFailued(gConstants.ErrorCodes errorType, string badErrorReport)
	{
		cLoadingView.Hide();
		cHudDialogs.ShowFBErrorDialog("Internal server error occurred while getting your state. Try again later.", "Error!");
		Singleton<cServerController>.Instance.SendBadData(errorType, badErrorReport);
	}
	
	/// <summary>
	/// A failed transfer only hides the loading view and shows a dialog; unlike the other failure
	/// paths it sends no report.
	/// </summary>
	void GetServerStateCallbackFail(WWW request)
	{
		cLoadingView.Hide();
		cHudDialogs.ShowFBErrorDialog("Unable to connect ExampleGames!", "Error!");
	}
	
	/// <summary>
	/// Classifies the reply in order: a creation error logs out and reports; an empty error with S1
	/// updates the server XP variable; anything else only reports ErrorSetStateUpdate with no
	/// dialog. Example: error "E5" with status "S2" isn't a creation status, so it goes to
	/// UserUpdationFailed.
	/// </summary>
	void SetServerStateCallbackSuccess(WWW request, int queryType)
	{
		try
		{
			Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
			string serverResponseError = serverResponseDict["error"].ToString ();
			string serverResponseStatus = serverResponseDict["status"].ToString ();
			
			if (IsUserCreationError(serverResponseError, serverResponseStatus))
			{
				UserCreationFailed(serverResponseError, serverResponseStatus);
			}
			else if (serverResponseError.Equals(string.Empty) && serverResponseStatus.Equals("S1"))
			{
				cFBStateManager.UpdateServerXpVariable();
			}
			else
			{
				UserUpdationFailed(serverResponseError, serverResponseStatus);
			}
		}
		catch(Exception e)
		{
			// On a parse failure only queryType 0 logs the user out, but every queryType shows the
			// dialog and sends a report.
			if(queryType == 0)
				cFBStateManager.LogoutUserOnError();
			
			cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state.", "Error!");
			string badErrorReport = "Exception at parsing server response on SetState. Server response is : " + request.text +"\n exception::" +e.Message;
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateResponseParsing, badErrorReport);
		}
	}
	
	bool IsUserCreationError(string error, string status)
	{
		// True only when the error is non-empty and the status is S3, S4, S5 or S6; for example
		// ("", "S4") is false and, not being S1, falls through to the update failure.
		return !error.Equals(string.Empty) && (status.Equals("S6") || status.Equals("S3") || status.Equals("S4") || status.Equals("S5"));
	}
	
	static void UserCreationFailed(string error, string status)
	{
		cFBStateManager.LogoutUserOnError();
		cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.", "Error!");
		string badErrorReport = "Server error on user creation error : " + error + " =status: " + status ;
		Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateCreate, badErrorReport);
	}
	
	static void UserUpdationFailed(string error, string status)
	{
		string badErrorReport = "Server error on user updation error : " + error + " =status: " + status ;
		Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateUpdate, badErrorReport);
	}
	
	void SetServerStateCallbackFail(WWW request, int queryType)
	{
		// Transfer failures for any queryType other than 0 are dropped without a dialog or report.
		if(queryType == 0)
		{
			cFBStateManager.LogoutUserOnError();
			cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.", "Error!");
		}
    }

    /// <summary>
    /// Only status S2 is reported; every other reply, including unknown statuses, is accepted
    /// silently, and parse failures report the exception message but not the response text.
    /// </summary>
    void SetIAPDataCallbackSuccess(WWW request)
    {
        try
        {
            Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
            string serverResponseError = serverResponseDict["error"].ToString();
            string serverResponseStatus = serverResponseDict["status"].ToString();
            if (serverResponseStatus.Equals("S2"))
            {
                string badErrorReport = "Server error on setting IAPData : " + serverResponseError + " =status: " + serverResponseStatus;
                SendIAPDataBadReport(badErrorReport);
            }
        }
        catch (Exception e)
        {
            string reportText = "Exception on parsing SetIAPData Exception::" + e.Message;
            SendIAPDataBadReport(reportText);
        }
    }

    static void SendIAPDataBadReport(string errorString)
    {
        Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetIAPData, errorString);
    }

    void SetIAPDataCallbackFail(WWW request)
    {
    }

	static Dictionary<string, object> GetResponseDict(string serverResponse)
	{
        // Every handler indexes "error" and "status" directly, so a reply missing either key
        // throws KeyNotFoundException and lands in that handler's catch.
        return JSONPlatformHelper.Deserialize<Dictionary<string, object>>(serverResponse);
	}
	
	/// <summary>
	/// Registers a device token together with the previous one; on S1 the new token becomes
	/// OldUserDeviceToken, so the next call sends it as old_device_token.
	/// </summary>
	public void SetDeviceTokenToServer(string deviceToken, string gameVerison, string fbID, string platform, string oldDeviceToken)
	{
        if (isSetDeviceTokenInProgress)
            return;

        isSetDeviceTokenInProgress = true;

        WWWForm form = new WWWForm();

        form.AddField("device_token", deviceToken);
        form.AddField("fb_id", fbID);
        form.AddField("game_version", gameVerison);
        form.AddField("platform", platform);
        form.AddField("old_device_token", oldDeviceToken);
        form.AddField("app_id", "CP_Farm");
		
        string requestURL = gConstants.SEND_DEVICE_TOKEN_URL;
		
        WWW request = new WWW(requestURL, form);
		
        startTime = Time.time;
        // Reuses the 10-second IAP data timeout.
        timeOutTime = TIME_OUT_SET_IADATA;
        StartCoroutine(SetDeviceToken(request, deviceToken));
	}
	
	private IEnumerator SetDeviceToken(WWW www, string deviceToken)
	{
		currentRequest = www;
		yield return www;
		isSetDeviceTokenInProgress = false;
		if(timedOutRequests.Remove(www))
			yield break;
		
		if(currentRequest == www)
			currentRequest = null;
		
		if (www.error == null) 
		{
			SetDeviceTokenCallbackSuccess(www, deviceToken);	
		}
		else 
		{
			SetDeviceTokenCallbackFail(www);
		}
    }
	
	void SetDeviceTokenCallbackFail(WWW request)
	{
		string errorLog = "Failed to register device token to server. Response From server is :: " +request.error;
		SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, errorLog);	
	}
	
	void SetDeviceTokenCallbackSuccess(WWW request, string deviceToken)
	{
        try
        {
            Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
            string serverResponseError = serverResponseDict["error"].ToString();
            string serverResponseStatus = serverResponseDict["status"].ToString();

            if (serverResponseError.Equals(string.Empty) && serverResponseStatus.Equals("S1"))
            {
                cMasterPrefs.Instance.OldUserDeviceToken = deviceToken;
            }
            else
            {
                string errorLog = "Error in Response from server. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, errorLog);
            }
        }
        catch (Exception e)
        {
            string tempText = "request.text:: " + request.text + "\n exception::" + e.Message;
            SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, tempText);
        }
    }
	
	#region IAP Receipt Verification
	
	/// <summary>
	/// Signs and posts a receipt for verification, then passes the verdict to MSShopManager; a
	/// missing user id becomes "unknown" and then an empty string, so both fb_id and the hash use
	/// "".
	/// </summary>
	public void VerifyReceipt(MSIAPDetail iapDetail)
	{
        if (isIAPVerficationInProgress)
            return;

        isIAPVerficationInProgress = true;

        string username = string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId) ? "unknown" :cMasterPrefs.Instance.UserFbId;;
        if ((username != null) && (username == "unknown"))
        {
            username = string.Empty;
        }

        //making all the receipt parameters are not null
        if(string.IsNullOrEmpty(iapDetail.transID))
        {
            // A single space instead of an empty value keeps each field present in both the form
            // and the hash input; these values are written onto iapDetail, which is the object
            // handed to the callback.
            iapDetail.transID = " ";
        }
        if(string.IsNullOrEmpty(iapDetail.receipt))
        {
            iapDetail.receipt =  " ";
        }
        if(string.IsNullOrEmpty(iapDetail.productID))
        {
            iapDetail.productID =  " ";
        }

        // The hash input order is salt, user, product id, platform, receipt, transaction id.
        string token = cUtils.Md5Sum(REQUEST_SIGNING_SALT + username + iapDetail.productID + gSimulation.platform.ToString() + iapDetail.receipt +iapDetail.transID);
        WWWForm form = new WWWForm();
        form.AddField("platform", gSimulation.platform.ToString());
        form.AddField("fb_id", username);
        form.AddField("pid", iapDetail.productID);
        form.AddField("app_version",gSimulation.releaseVersion);
        form.AddField("receipt", iapDetail.receipt);
        form.AddField("tran_id", iapDetail.transID);
		form.AddField("key", token);
        form.AddField("app_id", "CP_Farm");
        form.AddField("id_fa", WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));

        string requestURL = "http://203.0.113.10/cp_v3/cp_gs/index.php/iap/ins_iap";

        WWW request = new WWW(requestURL, form);

        startTime = Time.time;
        timeOutTime = TIME_OUT_SET_IADATA;
        StartCoroutine(VerifyIAPReceipt(request, iapDetail));
    }
	
	private IEnumerator VerifyIAPReceipt(WWW www, MSIAPDetail iapDetail)
	{
		currentRequest = www;
		yield return www;
		isIAPVerficationInProgress = false;
		if(timedOutRequests.Remove(www))
			yield break;
		
		if(currentRequest == www)
			currentRequest = null;
		if (www.error == null) 
		{
			IAPVerifyCallbackSuccess(www, iapDetail);
		}
		else 
		{
			IAPVerifyCallbackFail(www);
		}
    }
	
	void IAPVerifyCallbackFail(WWW request)
	{
		string errorLog = "Failed to Verify IAP From server. Error Response is :: " +request.error;
		SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);	
	}
	
	/// <summary>
	/// S1 with an empty error confirms the purchase; E3 only reports and leaves MSShopManager
	/// uncalled; E12, E13 and any other error reject the purchase and report. A parse exception
	/// only reports, so the purchase gets no verdict from this call.
	/// </summary>
	void IAPVerifyCallbackSuccess(WWW request, MSIAPDetail iapDetail)
	{
        try
        {
            Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
            string serverResponseError = serverResponseDict["error"].ToString();
            string serverResponseStatus = serverResponseDict["status"].ToString();
            if (serverResponseError.Equals(string.Empty) && serverResponseStatus.Equals("S1"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, true);
            }
            else if (serverResponseError.Equals("E3"))
            {
                string errorLog = "Error in Response from server. ERROR in Parameters. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else if (serverResponseError.Equals("E12"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string errorLog = "Error in Response from server. Invalid Receipt. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else if (serverResponseError.Equals("E13"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string errorLog = "Error in Response from server. Reciept is Duplicated. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string errorLog = "Error in Response from server. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
        }
        catch (Exception e)
        {
            string tempText = "request.text:: " + request.text + "\n exception::" + e.Message;
            SendBadData(gConstants.ErrorCodes.IAPExceptionError, tempText);
        }
    }
	
	
	#endregion
	
	#region Submit IAP Receipt
	
	/// <summary>
	/// Posts platform, version, receipt and a key over salt + platform + receipt to the credit
	/// endpoint, guarded so only one submission is pending at a time.
	/// </summary>
	public void SubmitReceipt(MSIAPDetail iapDetail)
	{
		if(isIAPSubmissionInProgress)
			return ;
		
		isIAPSubmissionInProgress = true;
		
		string username = (string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)) ? "unknown" : cMasterPrefs.Instance.UserFbId;
		if(((username != null)&& (username == "unknown")))
		{
			username = string.Empty;
		}
		
		string token = cUtils.Md5Sum(REQUEST_SIGNING_SALT + gSimulation.platform.ToString() +iapDetail.receipt);
		WWWForm form = new WWWForm();
		form.AddField("platform", gSimulation.platform.ToString());
		form.AddField("app_version",gSimulation.releaseVersion);
		form.AddField("receipt", iapDetail.receipt);
		form.AddField("key", token);
		form.AddField("app_id", "CP_Farm");
		
		string requestURL = "http://203.0.113.10/cp_v3/cp_gs/index.php/iap/credit_transaction";
		WWW request = new WWW( requestURL, form );
		
		startTime = Time.time;
		timeOutTime = TIME_OUT_SET_IADATA;
		StartCoroutine(SubmitIAPReceipt(request, iapDetail));
	}
	
	private IEnumerator SubmitIAPReceipt(WWW www, MSIAPDetail iapDetail)
	{
		currentRequest = www;
		yield return www;
		isIAPSubmissionInProgress = false;
		if(timedOutRequests.Remove(www))
			yield break;
		
		if(currentRequest == www)
			currentRequest = null;
		
		if (www.error == null) 
		{
			IAPSubmissionCallbackSuccess(www, iapDetail);	
		}
		else 
		{
				IAPSubmissionCallbackFail(www);
			}
    }
	
	/// <summary>
	/// Reports transfer failures under IAPExceptionError, with the same message text as the
	/// verification path.
	/// </summary>
	void IAPSubmissionCallbackFail(WWW request)
	{
		string errorLog = "Failed to Verify IAP From server. Error Response is :: " +request.error;
		SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);	
	}
	
	/// <summary>
	/// Success takes no action; E1, E2, E3 and any other error all send an IAPExceptionError report
	/// that differs only in its text, and a parse exception reports the raw response.
	/// </summary>
	void IAPSubmissionCallbackSuccess(WWW request, MSIAPDetail iapDetail)
	{
        try
        {
            Dictionary<string, object> serverResponseDict = GetResponseDict(request.text);
            string serverResponseError = serverResponseDict["error"].ToString();
            string serverResponseStatus = serverResponseDict["status"].ToString();
            if (serverResponseError.Equals(string.Empty) && serverResponseStatus.Equals("S1"))
            {
            }
            else if (serverResponseError.Equals("E3"))
            {
                string errorLog = "Error in Response from server. ERROR in Parameters. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else if (serverResponseError.Equals("E1"))
            {
                string errorLog = "Error in Response from server. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else if (serverResponseError.Equals("E2"))
            {
                string errorLog = "Error in Response from server. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
            else
            {
                string errorLog = "Error in Response from server. Error Message ::" + serverResponseError;
                SendBadData(gConstants.ErrorCodes.IAPExceptionError, errorLog);
            }
        }
        catch (Exception e)
        {
            string tempText = "request.text:: " + request.text + "\n exception::" + e.Message;
            SendBadData(gConstants.ErrorCodes.IAPExceptionError, tempText);
        }
    }
	
	#endregion
}

#endregion
