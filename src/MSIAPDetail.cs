/*
 * Plain data holder for one purchase, handed to the shop's success callbacks.
 */
using UnityEngine;

public class MSIAPDetail
{
	public string productID;
	public float price ;
	public string receipt ;
	public string transID ;
	public string currency ;
}
