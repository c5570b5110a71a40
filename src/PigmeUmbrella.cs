using UnityEngine;

// The pigmies' umbrellas of the pharaoh karma: folded away ("PigmeUmbrella") until the power is used.
public static class PigmeUmbrella
{
	public static void Initilize()
	{
		NGUITools.SetActive(GameObject.Find("PigmeUmbrella"), false);
	}
}
