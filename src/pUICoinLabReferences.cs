/*
 * Scene references for the coin lab screen: its dollars label, scrolling cameras, three tabs with
 * their slot lists, three karma icons with labels, and its need-dollars, need-recipe and info
 * dialogs.
 */
using System.Collections.Generic;
using UnityEngine;

public class pUICoinLabReferences : MonoBehaviour
{
	public UILabel dollars;
	public UIDraggableCamera scrollDetector;
	public UICamera camScroller;
	public UICamera camBackground;
	public GameObject draggable_camera;
	public UISprite bgGlowLeft;

	public GameObject tab_coins;
	public GameObject tab_karma;
	public GameObject tab_special;
	/// <summary>
	/// Each list starts with its count of null entries, ten, ten and three, until the inspector
	/// fills them.
	/// </summary>
	public List<GameObject> coin_slot_set = new List<GameObject>(new GameObject[10]);
	public List<GameObject> karma_slot_set = new List<GameObject>(new GameObject[10]);
	public List<GameObject> special_slot_set = new List<GameObject>(new GameObject[3]);

	public UISprite karmaSprite_7;
	public UISprite karmaSprite_8;
	public UISprite karmaSprite_9;
	public UILabel karmaLabel_7;
	public UILabel karmaLabel_8;
	public UILabel karmaLabel_9;

	public GameObject[] dlgNeedDollarsRegular = new GameObject[1];
	public GameObject[] dlgNeedDollarsTweenables = new GameObject[1];
	public GameObject[] dlgNeedRecipeRegular = new GameObject[1];
	public GameObject[] dlgNeedRecipeTweenables = new GameObject[1];

	public GameObject infoDialog;
	public GameObject infoDlgBg;
	public GameObject infoText;
}
