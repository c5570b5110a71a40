/*
 * Editor-set references to one slot panel's labels, buttons, stars, checks and fill bar; it holds
 * no logic.
 */
using UnityEngine;

public class pSlotReferences : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblLevel;
	/// <summary>
	/// These sizes, ten stars and three checks, are only defaults that the inspector may change, so
	/// index within Length.
	/// </summary>
	public GameObject[] levelStars = new GameObject[10];
	public GameObject[] checks = new GameObject[3];
	public UILabel lblCount1;
	public UILabel lblCount2;
	public UILabel lblCount3;
	public GameObject maxedOut;
	public GameObject btnResearch;
	public GameObject btnInstant;
	public GameObject btnSpeedUp;
	public UILabel lblInstantCost;
	public UILabel lblSpeedUpCost;
	public GameObject fillBar;
	public GameObject fillBarCover;
	public UILabel lblTime;
	public GameObject bgNeon;
	public GameObject unlockStates;
	public GameObject btnQuest;
}
