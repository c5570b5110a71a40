// Stand-in for NGUI (Tasharen): NGUITools, helpers acting on the Unity object graph.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// A copy of prefab placed under parent at its origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = new Vector3(0f, 0f, 0f);
			t.localRotation = Quaternion.identity;
			t.localScale = new Vector3(1f, 1f, 1f);
		}
		return go;
	}
}
