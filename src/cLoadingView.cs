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
		if (view == null)
			Init();
		NGUITools.SetActive(view, true);
	}

	public static void Hide()
	{
		if (view == null)
			Init();
		NGUITools.SetActive(view, false);
	}
}
