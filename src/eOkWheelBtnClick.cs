/*
 * A click hides the wheel's diamond dialog through cWheel.
 */
using UnityEngine;

public class eOkWheelBtnClick : MonoBehaviour
{
    void OnClick()
    {
        cWheel.HideDiamondDialog();
    }
}
