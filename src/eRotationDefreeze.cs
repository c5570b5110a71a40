/*
 * Runs when another collider enters this trigger and checks whether that collider's object has the
 * prize tag. It logs the message of any exception.
 */
using System;
using UnityEngine;

public class eRotationDefreeze : MonoBehaviour
{
    public eRotationDefreeze()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        try
        {
            if (other.gameObject.tag == "prize")
            {
            }
        }
        catch (Exception exception)
        {
            DebugUtility.Debug.LogError(exception.Message);
        }
    }
}
