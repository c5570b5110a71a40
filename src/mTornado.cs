/*
 * One tornado's sphere and push collider sizes and placement, plus its timings, range and count.
 */
using UnityEngine;

public struct mTornado
{
	public Vector3 sphereScale;
	public Vector3 pushColliderPosition;
	public Vector3 pushColliderScale;
	public float shereHeight;
	public float duration;
	public float xRange;
	public float destroytime;
	public int spirtCount;
}
