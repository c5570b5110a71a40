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
        backgroundTexture.mainTexture = Textures[(int)cEventsManager.GetCurrentEventType()];
        OkBtn.transform.localPosition = OkBtnPos[(int)cEventsManager.GetCurrentEventType()];
        spinTokenCount.gameObject.transform.localPosition = labelPos[(int)cEventsManager.GetCurrentEventType()];
        spinTokenCount.text = "X" + gSimulation.dailySpinTokenAwardCount;
    }
}
