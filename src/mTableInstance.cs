using UnityEngine;

// An object the spawner put on a table.
public class mTableInstance
{
	public GameObject instance;
}
