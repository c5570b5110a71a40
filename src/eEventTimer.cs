/*
 * Drives four countdown labels from a call repeated once per second from Start. Each tick either
 * writes days, hours, minutes and seconds as two-digit text or stops the repeat and shows zeros.
 */
using UnityEngine;
using System;

public class eEventTimer : MonoBehaviour
{
    public UILabel daysLbl;
    public UILabel hoursLbl;
    public UILabel minsLbl;
    public UILabel secsLbl;

    void Start()
    {
        InvokeRepeating("UpdateCounters", 0f, 1f);
    }

    void UpdateCounters()
    {
        var targetEvent = new TimeSpan();
        var expired = false;
        if (expired && targetEvent.TotalSeconds > 0)
        {
            // D2 pads to two digits, so 5 becomes "05"; the cast truncates TotalDays, so 1.75 days
            // shows "01".
            daysLbl.text = string.Format("{0,2:D2}", (int)targetEvent.TotalDays);
            hoursLbl.text = string.Format("{0,2:D2}", targetEvent.Hours);
            minsLbl.text = string.Format("{0,2:D2}", targetEvent.Minutes);
            secsLbl.text = string.Format("{0,2:D2}", targetEvent.Seconds);
        }
        else {
            CancelInvoke("UpdateCounters");
            daysLbl.text = "00";
            hoursLbl.text = "00";
            minsLbl.text = "00";
            secsLbl.text = "00";
		}
    }
}
