/*
 * Static client that posts purchase receipts to a receipt verification server. Initialize must run
 * first: it creates the MSRVSWeb prefab from Resources, keeps its component for sending, and picks
 * the server URL from the store mode. It switches to a local development URL when the simulation
 * flag asks for it. Each Verify method builds a WWWForm with store-specific fields, adds shared
 * device and build fields, and hands the form to MSRVSWeb, whose reply comes back through
 * RVSResponse. Amazon verification waits until a user ID has been received, and the token and
 * product ID are held in static fields until then.
 */
using UnityEngine;

public static class MSRVS 
{
	private static MSRVSWeb web;
    /// <summary>
    /// Set when an Amazon receipt arrives before the user ID is known; ReceiveUserId sends the
    /// postponed request and clears it.
    /// </summary>
    private static bool callExecuteOnUserResponse = false;

	/// <summary>
	/// MSRVSWeb reads this on every post; it stays empty until Initialize sets it for one of the
	/// three store modes.
	/// </summary>
	public static string webURL = string.Empty;

    private static string saveAmazonToken = string.Empty;
    private static string saveAmazonProductId = string.Empty;
    private static string saveAmazonUserId = string.Empty;
    
	public const string RVS_TRUE = "true";
	public const string RVS_FALSE = "false";
	public const string RVS_NONE = "none";

	public const string RVS_RESULT_SUCCESS = "0";
	public const string RVS_RESULT_BAD_VENDOR_HTTP = "1";
	public const string RVS_RESULT_BAD_RECEIPT = "2";
	public const string RVS_RESULT_DUPLICATE_RECEIPT = "3";
	public const string RVS_RESULT_BAD_REQUEST = "4";
	public const string RVS_RESULT_PRODUCT_MISMATCH = "5";
	public const string RVS_RESULT_BAD_REQUEST_JSON = "6";
	
	public const string RVS_FIELD_RECEIPT = "receipt";
	public const string RVS_FIELD_SANDBOX = "is_sandbox";
	public const string RVS_FIELD_TRANSACTION_ID = "transaction_id"; 
	public const string RVS_FIELD_PRODUCT_ID = "product_id";
	public const string RVS_FIELD_DEVICE_OS = "device_os";
	public const string RVS_FIELD_DEVICE_MODEL = "device_model";	
	public const string RVS_FIELD_BUILD_VERSION = "build_version";
	public const string RVS_FIELD_BUILD_PLATFORM = "build_platform";
	public const string RVS_FIELD_DEVICE_HASH = "device_hash";
	public const string RVS_FIELD_PURCHASE_DATA = "purchase_data";
	public const string RVS_FIELD_SIGNATURE = "signature";
    public const string RVS_FIELD_USER_ID = "user_id";

	public const string RVS_URL_GOOGLE = "https://rvs-server.example/rvs-google";
	public const string RVS_URL_AMAZON = "https://rvs-server.example/rvs-amazon";
	public const string RVS_URL_IOS = "https://rvs-server.example/rvs-ios";
	
	public const string RVS_URL_GOOGLE_DEV = "http://192.168.0.50:9080/rvs-google";
	public const string RVS_URL_AMAZON_DEV = "http://192.168.0.50:9080/rvs-amazon";
	public const string RVS_URL_IOS_DEV = "http://192.168.0.50:9080/rvs-ios";
	
	public static void Initialize(MSShopManager.Mode mode)
	{	
        // Resources.Load returns null if there is no MSRVSWeb prefab, and Instantiate then throws.
        // Every Verify method uses web, so Initialize must succeed before any of them is called.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("MSRVSWeb"));
		web = go.GetComponent<MSRVSWeb>();
		
		// Any other mode leaves webURL as it was.
		if (mode == MSShopManager.Mode.IOS)
		{
			webURL = RVS_URL_IOS;
			if (gSimulation.useRVSLocalServer)
				webURL = RVS_URL_IOS_DEV;
		}
		else if (mode == MSShopManager.Mode.Amazon)
		{
			webURL = RVS_URL_AMAZON;
			if (gSimulation.useRVSLocalServer)
				webURL = RVS_URL_AMAZON_DEV;
		}
		else if (mode == MSShopManager.Mode.Google)
		{
			webURL = RVS_URL_GOOGLE;
			if (gSimulation.useRVSLocalServer)
				webURL = RVS_URL_GOOGLE_DEV;
		}
		else 
		{	
		}
	}
	
	public static void RVSResponse(string text)
	{
		// Expects exactly "result,productId": a reply with no comma or with more than one is
		// ignored. For example, "0,coins" gives result "0" and productId "coins".
		string[] split = text.Split(','); 
		if (split.Length != 2) return;
		
		string result = split[0];
		string productId = split[1];
	}
	
	public static void VerifyAmazonReceipt (string token, string productId) 
	{
        saveAmazonToken = token;
        saveAmazonProductId = productId;
        // An empty user ID means ReceiveUserId has not run yet, so sending is postponed. Only the
        // latest token and product ID are kept, so a second receipt that arrives before the ID
        // replaces the first.
        if (saveAmazonUserId.Length < 1)
        {
            callExecuteOnUserResponse = true;
            return;
        }
        VerifyAmazonReceiptExecute();
	}

    public static void ReceiveUserId(string userId)
    {
        saveAmazonUserId = userId;
        // The postponed receipt is sent at most once; later calls only update the stored user ID
        // used by later verifications.
        if (callExecuteOnUserResponse)
        {
            VerifyAmazonReceiptExecute();
            callExecuteOnUserResponse = false;
        }
    }

    private static void VerifyAmazonReceiptExecute()
    {
        WWWForm form = new WWWForm();
        form.AddField(RVS_FIELD_RECEIPT, saveAmazonToken);
        form.AddField(RVS_FIELD_USER_ID, saveAmazonUserId);
        form.AddField(RVS_FIELD_PRODUCT_ID, saveAmazonProductId);
        web.SendForm(AddCommonFields(form));
    }
	
	/// <summary>
	/// Apple forms carry a transaction ID, while the Google form sends purchase data and a
	/// signature instead.
	/// </summary>
	public static void VerifyAppleReceipt (string receipt, string tranId, string productId) 
	{
		WWWForm form = new WWWForm();
        form.AddField(RVS_FIELD_RECEIPT, receipt);
        form.AddField(RVS_FIELD_TRANSACTION_ID, tranId);
        form.AddField(RVS_FIELD_PRODUCT_ID, productId);  
		
		web.SendForm(AddCommonFields(form));
	}
	
	public static void VerifyGoogleReceipt (string purchase_data, string signature) 
	{
        WWWForm form = new WWWForm();
        form.AddField(RVS_FIELD_PURCHASE_DATA, purchase_data);
        form.AddField(RVS_FIELD_SIGNATURE, signature);  
		web.SendForm(AddCommonFields(form));
	}
	
	/// <summary>
	/// Adds the sandbox flag and device and build identifiers to the form in place, then returns
	/// the same form so it can be passed straight to SendForm.
	/// </summary>
	private static WWWForm AddCommonFields (WWWForm form) 
	{
		if (gSimulation.useRVSSandbox)
			form.AddField(RVS_FIELD_SANDBOX, RVS_TRUE); 
		else
			form.AddField(RVS_FIELD_SANDBOX, RVS_FALSE);
		form.AddField(RVS_FIELD_DEVICE_OS, SystemInfo.operatingSystem);
		form.AddField(RVS_FIELD_DEVICE_MODEL, SystemInfo.deviceModel);
		form.AddField(RVS_FIELD_BUILD_VERSION, gSimulation.releaseVersion);
		form.AddField(RVS_FIELD_BUILD_PLATFORM, gSimulation.platform.ToString());
		form.AddField(RVS_FIELD_DEVICE_HASH, SystemInfo.deviceUniqueIdentifier);

		return form;
	}
}
