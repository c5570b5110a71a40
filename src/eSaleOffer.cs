using UnityEngine;
using System;

// A sale offer on the HUD: shown while a sale runs (the weekend sale or an event's sale).
public class eSaleOffer : MonoBehaviour
{
	public void UpdateSaleState()
	{
		bool weekend = DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		gameObject.SetActive((cSaleSettings.isWeekendSale != 0 && weekend) || cEventsManager.IsEventSaleValid());
	}
}
