using UnityEngine;

// Sound objects of the scene (on "AudioReferences"): a sound plays when its object is switched on.
public class pAudioReferences : MonoBehaviour
{
	public AudioSource BGMusicOcean;
	public AudioSource BGMusicJungle;
	public AudioSource cupidSound;

	// one per cAudio.Sound, in its order
	public GameObject[] sounds = new GameObject[9];
}
