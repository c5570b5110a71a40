/*
 * Removes objects that enter this trigger. It first adjusts counters, audio and effects according
 * to the object's tag, then destroys every object except the fence.
 */
using UnityEngine;

public class cDeadZone : MonoBehaviour {

	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.tag == "smallCoin") {
			cBanker.CollectSideKarma();
		} else if (other.gameObject.tag == "spinToken") {
			gSimulation.spinTokenCount--;
		} else if (other.gameObject.tag == "prize") {
            pOriginalPrizeState behaviour = other.gameObject.GetComponent<pOriginalPrizeState>();
            // This makes a prize count only once; a second entry returns before anything else,
            // destruction included.
            if (behaviour.ignoreTrigger) {
                return;
            }
            behaviour.ignoreTrigger = true;
		} else if (other.gameObject.tag == "EventPrefab") {
            cEventsManager.HideEventParticlesInScene();
            cAudio.UpdateMusic();
            // Destroys the event's parent, and the object itself is destroyed again below.
            Destroy(other.gameObject.transform.parent.gameObject);
        }
		
		// Special coins lower the table count whichever tag branch ran above.
		if (cSpawner.isSpecialCoin(other.gameObject.tag)) {
			gSimulation.tableSpecialCoinCount--;
		}
		
		if (other.gameObject.tag != "jungleFence") {
			Destroy(other.gameObject);
		}
	}
}
