// One object on a table in the old save: its prefab's name, position and rotation.
public class mTableItem
{
	public string name;
	public float posX, posY, posZ;
	public float rotX, rotY, rotZ, rotW;
}
