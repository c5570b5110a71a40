/*
 * Calls cSlot.OnOpen once, when this object's Start runs.
 */
using UnityEngine;

public class eSlotSceneHelper : MonoBehaviour {
	
	void Start () 
	{
		cSlot.OnOpen();
	}
}
