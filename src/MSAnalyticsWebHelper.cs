/*
 * Sends HTTP GET requests through Unity's WWW class as coroutines on this component. One entry
 * point is for plain requests and one is for value reports that carry an amount and a pending
 * flag. Each coroutine waits for the download, checks for failure and then branches on the request
 * type.
 */
using UnityEngine;
using System.Collections;

public class MSAnalyticsWebHelper : MonoBehaviour
{
	float amount;
	
	public enum	RequestType	{
		UserID,
		Registration,
		Login,
		ReportFreeValue,
		ReportInAppValue,
	}
	
	/// <summary>
	/// Needs this component enabled on an active GameObject, because StartCoroutine runs the
	/// request on it; the call returns at once and the caller gets no result.
	/// </summary>
	public void SendRequest(string url, RequestType type)	
	{
		StartCoroutine( StartWWWRequest(url, type ) );		
	}
	
	IEnumerator StartWWWRequest( string url, RequestType type ) 
	{
        WWW www = new WWW(url);
		yield return www;
		
		// A request counts as failed when WWW reports an error or when the body comes back empty,
		// even without an error.
		if ( !string.IsNullOrEmpty( www.error ) || string.IsNullOrEmpty( www.text ) ) 
		{ 
			if	(type ==	RequestType.Login	)	{
			}
		} 
	}	
		
	public void SendReportValueRequest(string url, RequestType type, float amount, bool isPending)	
	{	
		StartCoroutine( StartWWWReportRequest(url, type, amount, isPending ) );		
	}
	
	IEnumerator StartWWWReportRequest( string url, RequestType type, float amount, bool isPending ) 
	{
        WWW www = new WWW(url);
		yield return www;
		
		if ( !string.IsNullOrEmpty( www.error ) || string.IsNullOrEmpty( www.text ) ) 
		{ 
			if	(type ==	RequestType.ReportFreeValue ) {
			}
			else if	(type ==	RequestType.ReportInAppValue ) {
			}							
		} 
		else 
		{	
			if ( isPending )
			{
				if	(type ==	RequestType.ReportFreeValue ) {
				}
				else if	(type ==	RequestType.ReportInAppValue ) {
				}			
			}
		}
	}
}
