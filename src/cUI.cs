/*
 * Tracks the shown screen in activeId and switches through SetUI, which runs the leaving screen's
 * close hook and hides its kit, then shows the new kit and runs its open hook. GetKit maps ids to
 * root objects from the scene's UIReferences, looked up once and cached; an id without its own
 * case gets the main HUD. Only mainMenu, shop, coinLab, options and slotMachine have open hooks.
 */
using UnityEngine;

// The screens: one is shown at a time; SetUI closes the shown one and opens the asked one.
public static class cUI
{
	public enum UI { mainMenu, shop, coinLab, options, slotMachine, grandWheel, potion }

	public static UI activeId = UI.mainMenu;
	public static UI sender = UI.mainMenu;
	public static UI redirectOnCloseUI = UI.mainMenu;
	public static bool openingUI = false;
	private static pUIReferences _refs;

	public static pUIReferences refs
	{
		get
		{
			if (_refs == null)
				_refs = GameObject.Find("UIReferences").GetComponent<pUIReferences>();
			return _refs;
		}
	}

	public static void SetUI(UI id)
	{
		// leaving the shop for the main menu goes back to the screen that sent the player there
		if (activeId == UI.shop && id == UI.mainMenu && redirectOnCloseUI != UI.mainMenu)
			id = redirectOnCloseUI;
		// Any switch away from the shop clears the redirect, so it serves one shop visit only.
		if (activeId == UI.shop)
			redirectOnCloseUI = UI.mainMenu;

		openingUI = true;
		// Runs before activeId changes, so the hook and hidden kit are the leaving screen's;
		// asking for the shown screen closes and reopens it.
		OnClose(activeId);
		NGUITools.SetActive(GetKit(activeId), false);

		activeId = id;
		GameObject kit = GetKit(id);
		NGUITools.SetActive(kit, true);
		OnOpen(id, kit);
		openingUI = false;
	}

	private static GameObject GetKit(UI id)
	{
		switch (id)
		{
			case UI.shop: return refs.uiShop;
			case UI.coinLab: return refs.uiCoinLab;
			case UI.options: return refs.uiOptions;
			case UI.slotMachine: return refs.uiSlotMachine;
			case UI.grandWheel: return refs.uiGrandWheel;
			case UI.potion: return refs.uiPotion;
		}
		return refs.uiMainHud;
	}

	private static void OnOpen(UI id, GameObject kit)
	{
		switch (id)
		{
			case UI.mainMenu: cHud.OnOpen(); break;
			case UI.shop: cShop.OnOpen(kit); break;
			case UI.coinLab: cCoinLab.OnOpen(kit); break;
			case UI.options: cOptions.OnOpen(kit); break;
			case UI.slotMachine: cSlot.OnOpen(); break;
		}
	}

	private static void OnClose(UI id)
	{
		switch (id)
		{
			case UI.shop: cShop.OnClose(); break;
			case UI.coinLab: cCoinLab.OnClose(); break;
			case UI.options: cOptions.OnClose(); break;
			case UI.slotMachine: cSlot.OnClose(); break;
		}
	}

	public static void DeactivateList(GameObject[] list)
	{
		foreach (GameObject go in list)
			NGUITools.SetActive(go, false);
	}

	public static void ForceLoadMainScene()
	{
		OnClose(activeId);
		activeId = UI.mainMenu;
		Application.LoadLevel(Scenes.SceneJungle.ToString());
	}
}
