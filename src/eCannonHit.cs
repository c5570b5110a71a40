/*
 * Destroys its own game object destoryTime seconds after starting, 3 by default.
 */
using System;
using UnityEngine;

public class eCannonHit : MonoBehaviour
{
    public float destoryTime = 3f;

    public eCannonHit()
    {
    }

    private void Start()
    {
        UnityEngine.Object.DestroyObject(this.gameObject, this.destoryTime);
    }
}
