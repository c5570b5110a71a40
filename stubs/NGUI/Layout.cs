// Stand-in for NGUI (Tasharen): layout and input components. No screen or input device: the settings are kept.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask;
}

public class UIDraggableCamera : MonoBehaviour
{
}
