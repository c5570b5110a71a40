/*
 * Holds prefab references set in the inspector: coins of each type, a spin token, a potion, a
 * cannon missile, ten prize kinds and four effects.
 */
using UnityEngine;

// Prefabs kept inactive in the scene (on "InactiveReferences"): coins, prizes (one per color) and effects.
public class pInactiveReferences : MonoBehaviour
{
	public GameObject coinSmall;
	public GameObject coin25;
	/// <summary>
	/// The coinType fields run in ogConstants.CoinType's order from bonus to joker; coinSmall and
	/// coin25 sit apart from them.
	/// </summary>
	public GameObject coinTypeBonus;
	public GameObject coinTypeXP;
	public GameObject coinTypeMagnet;
	public GameObject coinTypeKarma;
	public GameObject coinTypeBlitz;
	public GameObject coinTypeComet;
	public GameObject coinTypeSidePortal;
	public GameObject coinTypePrize;
	public GameObject coinTypePremium;
	public GameObject coinTypeJoker;
	public GameObject spinToken;
	public GameObject potion;
	public GameObject cannonMissile;

	/// <summary>
	/// The new arrays give each list three entries until the scene's serialized values replace
	/// them.
	/// </summary>
	public GameObject[] prizeOne = new GameObject[3];
	public GameObject[] prizeTwo = new GameObject[3];
	public GameObject[] prizeThree = new GameObject[3];
	public GameObject[] prizeFour = new GameObject[3];
	public GameObject[] prizeFive = new GameObject[3];
	public GameObject[] prizeSix = new GameObject[3];
	public GameObject[] prizeSeven = new GameObject[3];
	public GameObject[] prizeEight = new GameObject[3];
	public GameObject[] prizeNine = new GameObject[3];
	public GameObject[] prizeTen = new GameObject[3];

	public GameObject pfx_karma_glow;
	public GameObject pfx_karmaShine;
	public GameObject pfx_prizeCollect;
	public GameObject pfx_special_spawn;
}
