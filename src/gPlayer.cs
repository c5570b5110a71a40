// The old save (XML), read once to fill the master prefs.
public static class gPlayer
{
	public static mPlayer data;
	public static mPlayerExt dataExt;
	public static mPlayerExt2 dataExt2;
	public static mStoredPrizes storedPrizes = new mStoredPrizes();
}
