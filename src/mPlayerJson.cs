// The old server state (XML).
public class mPlayerJson
{
	public mPlayer player;
	public mPlayerExt playerExt;
}
