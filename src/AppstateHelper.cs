using UnityEngine;

// Scene references of the crash dialog (on "permanentUI"), and whether the game has crashed.
public class AppstateHelper : MonoBehaviour
{
	public static bool gameCrshed = false;

	public UILabel crashLabel;
	public GameObject crashDialogue;
}
