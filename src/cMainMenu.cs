// The main menu overlay of the HUD, with its bottom banner: connect to facebook, or retrieve the progress kept on the server.
public static class cMainMenu
{
	public static bool shouldShowRetrieveBtn = false;
	public static int usersServerLevel = 0;

	private static pUIHudDialogReferences refs { get { return cHudDialogs.refs; } }

	public static void ShowMenuDialog()
	{
		gSimulation.isMenuOpened = true;
		NGUITools.SetActive(refs.menuDialog, true);
		UpdateBottomBanner();
	}

	public static void UpdateBottomBanner()
	{
		NGUITools.SetActive(refs.fbConnectBtn, string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId));
		UpdateRetrieveBtn();
	}

	public static void UpdateRetrieveBtn()
	{
		NGUITools.SetActive(refs.retrieveBtn, shouldShowRetrieveBtn);
		refs.retrieveLevel.text = usersServerLevel.ToString();
	}
}
