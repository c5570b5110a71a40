using UnityEngine;

// The loading overlay (scene object "LoadingView"), kept over scene loads.
public static class cLoadingView
{
	private static GameObject view;

	public static void Init()
	{
		view = GameObject.Find("LoadingView");
		Object.DontDestroyOnLoad(view);
	}

	public static void Show()
	{
		NGUITools.SetActive(view, true);
	}

	public static void Hide()
	{
		NGUITools.SetActive(view, false);
	}
}
