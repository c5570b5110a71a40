/*
 * A click hides the slot's diamond dialog through cSlot.
 */
using UnityEngine;

public class eOkBtnClick : MonoBehaviour
{ 
    void OnClick()
    {
		cSlot.HideDiamonddialog();
    }
}	
