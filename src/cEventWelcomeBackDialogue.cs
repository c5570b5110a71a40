/*
 * Whenever the dialogue is enabled, it picks its background, OK button position and label position
 * by the current event type, then shows the daily spin token award count.
 */
using UnityEngine;

public class cEventWelcomeBackDialogue : MonoBehaviour {

    public UITexture backgroundTexture;
    public UILabel spinTokenCount;
    public GameObject OkBtn;

    public Texture[] Textures;
    public Vector3[] OkBtnPos;
    public Vector3[] labelPos;

    void OnEnable()
    {
        // The event type indexes Textures, OkBtnPos and labelPos alike, so each array needs an
        // entry at every index it can return.
        backgroundTexture.mainTexture = Textures[cEventsManager.GetCurrentEventType()];
        OkBtn.transform.localPosition = OkBtnPos[cEventsManager.GetCurrentEventType()];
        spinTokenCount.gameObject.transform.localPosition = labelPos[cEventsManager.GetCurrentEventType()];
        // An award count of 3 displays as "X3".
        spinTokenCount.text = "X" + gSimulation.dailySpinTokenAwardCount;
    }
}
