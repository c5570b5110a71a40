using UnityEngine;

// Scene references of the screens (on "UIReferences"): the main HUD and the kit of each other screen.
public class pUIReferences : MonoBehaviour
{
	public GameObject uiMainHud;
	public GameObject uiShop;
	public GameObject uiCoinLab;
	public GameObject uiOptions;
	public GameObject uiSlotMachine;
	public GameObject uiGrandWheel;
	public GameObject uiPotion;
}
