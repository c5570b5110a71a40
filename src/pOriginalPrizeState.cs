/*
 * A component with one public flag, ignoreTrigger, which is false until set.
 */
using UnityEngine;

public class pOriginalPrizeState : MonoBehaviour
{
	public bool ignoreTrigger = false;
}
