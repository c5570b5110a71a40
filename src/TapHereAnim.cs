/*
 * Starts a looping ping-pong fade on the object's renderer when it is enabled, and stops that
 * tween by name when it is disabled.
 */
using UnityEngine;

public class TapHereAnim : MonoBehaviour
{
    public TapHereAnim()
    {
    }

    private void OnEnable()
    {
        var col = base.gameObject.GetComponent<Renderer>().material.color;
        // Alpha goes back to fully opaque first, so every enable starts the pulse from the same
        // state.
        col.a = 1f;
        this.gameObject.GetComponent<Renderer>().material.color = col;
        iTween.FadeTo(
            base.gameObject,
            iTween.Hash(
                "name", "tapFader",
                "alpha", 1f,
                "delay", 0.25f,
                "amount", 0.1f,
                "time", 0.5f,
                "loopType", iTween.LoopType.pingPong));
    }

    private void OnDisable()
    {
        iTween.StopByName("tapFader");
    }
}
