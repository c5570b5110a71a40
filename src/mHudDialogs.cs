/// <summary>
/// Ids for the HUD's dialogs; none is first, so it is the enum's default value.
/// </summary>
public static class mHudDialogs
{
	public enum DialogId { none, levelUp, welcomeBack, eventWelcomeBack, purchase, adsConfirmation, fb, fbRetrieve, message }
}
