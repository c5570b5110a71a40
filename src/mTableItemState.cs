/*
 * Copies a table object's prefab name, position and rotation, either from an old-save item as is
 * or from a live scene object.
 */
using UnityEngine;

// One object on a table in the master prefs: its prefab's name, position and rotation.
public class mTableItemState
{
	public string name;
	public float posX, posY, posZ;
	public float rotX, rotY, rotZ, rotW;

	public void Populate(mTableItem item)
	{
		name = item.name;
		posX = item.posX;
		posY = item.posY;
		posZ = item.posZ;
		rotX = item.rotX;
		rotY = item.rotY;
		rotZ = item.rotZ;
		rotW = item.rotW;
	}

	public void Populate(mTableInstance tableInstance)
	{
		Transform transform = tableInstance.instance.transform;
		// Unity names instances "Prefab(Clone)"; dropping the suffix leaves the prefab's name.
		name = tableInstance.instance.name.Replace("(Clone)", string.Empty);
		// World position and rotation, not local ones.
		posX = transform.position.x;
		posY = transform.position.y;
		posZ = transform.position.z;
		rotX = transform.rotation.x;
		rotY = transform.rotation.y;
		rotZ = transform.rotation.z;
		rotW = transform.rotation.w;
	}
}
