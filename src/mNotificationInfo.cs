// The local notifications' state kept in the master prefs.
public class mNotificationInfo
{
	public void PopulateWithOldData(mNotificationInfo oldInfo)
	{
	}
}
