/*
 * MonoBehaviour that posts MSRVS forms to MSRVS.webURL as coroutines and passes each reply body
 * that has no error and is not empty to MSRVS.RVSResponse.
 */
using UnityEngine;
using System.Collections;

public class MSRVSWeb : MonoBehaviour
{
	public void SendForm( WWWForm form )
	{
		StartCoroutine( StartWWWRequest( form ) );
	}
	
	IEnumerator StartWWWRequest( WWWForm form ) 
	{
        WWW www = new WWW(MSRVS.webURL, form);
		yield return www;
		
		if ( !string.IsNullOrEmpty( www.error ) || string.IsNullOrEmpty( www.text ) ) 
		{ 
		} 
		else 
		{	
			MSRVS.RVSResponse(www.text);
		}
	}	
}
