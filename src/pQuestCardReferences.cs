/*
 * Quest card references; the cell and unlocked-label arrays default to twelve slots each, the
 * island array to seven.
 */
using UnityEngine;

public class pQuestCardReferences : MonoBehaviour
{
	public GameObject[] cellsList = new GameObject[12];
	public GameObject[] cellUnlockedLabels = new GameObject[12];
	public cQuestCardBuilder cardBuilder;
	public GameObject CrownObject;
	public cQuestIsland[] questIslands = new cQuestIsland[7];
}
