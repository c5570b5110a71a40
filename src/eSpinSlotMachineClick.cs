/*
 * Starts a slot spin from a button click, or from a drag when type is handle. Both paths animate
 * the handle first.
 */
using UnityEngine;
using System.Collections;

public class eSpinSlotMachineClick : MonoBehaviour
{
	public enum Type
	{
		btn,
		handle
	}

	public Type type;
	
	bool handleDragged = false;

	void OnClick()
	{
		if(type == Type.btn)
		{
			cSlot.AnimateHandle();
			cSlot.SpinSlots();
		}
	}
	
	void OnDrag(Vector2 touchDelta) 
	{
		if(!cSlot.isSpinning && !handleDragged && type == Type.handle)  
		{		
			// handleDragged blocks repeat drags until StartSpin runs the spin 0.2 s later.
			handleDragged = true;
			cSlot.AnimateHandle();
			StartCoroutine("StartSpin");
		}
	}
	
	IEnumerator StartSpin()
	{
		yield return new WaitForSeconds(0.2f);
		handleDragged = false;
		cSlot.SpinSlots();
	}
}
