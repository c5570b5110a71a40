/*
 * A click starts the shop's BuyEBundle purchase directly, without closing any dialog first.
 */
using UnityEngine;

public class eBuyEventBundle : MonoBehaviour
{
    public void OnClick()
    {
        cShop.BuyEBundle();
    }
}
