/*
 * On click, calls cWheel to report that the prize dialog closed.
 */
using UnityEngine;

public class eDialogOkClick : MonoBehaviour
{
    public eDialogOkClick()
    {
    }

    private void OnClick()
    {
        cWheel.PrizeDialogClosed();
    }
}
