/*
 * When enabled, the object turns off its physics and collider, spawns a collect effect parented to
 * itself, lies flat and is scheduled for destruction after five seconds. Each physics step it then
 * drifts sideways, moves vertically by gSimulation.coinFloatSpeedY, and spins.
 */
using UnityEngine;

public class CoinFloatAway : MonoBehaviour
{
	float coinFloatSpeedX = 0.025f;
	
	void OnEnable()
	{
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<MeshCollider>().enabled = false;
		Quaternion tempRotation = Quaternion.Euler(new Vector3(0,0,0));
		Vector3 pfxPosition = new Vector3(transform.position.x,transform.position.y,transform.position.z);
		GameObject mGameObject = (GameObject)Instantiate(cSpawner.coinRefData.pfx_prizeCollect, pfxPosition, tempRotation);
		mGameObject.transform.parent = transform;
		transform.rotation = Quaternion.Euler(90,0,0);
		transform.GetChild(0).transform.rotation = Quaternion.identity;
		
		// Objects right of x = 0 drift left; all others drift right.
		if(transform.position.x > 0)
			coinFloatSpeedX = - coinFloatSpeedX;
		
		Destroy(this.gameObject, 5f);
	}
	
	void FixedUpdate ()
	{
		transform.position += new Vector3(coinFloatSpeedX, gSimulation.coinFloatSpeedY, 0);
		transform.Rotate(new Vector3(0, 10, 0));
	}
}
