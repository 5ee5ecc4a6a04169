/*
 * Plays the shared collision sound whenever this body collides with anything.
 */
using UnityEngine;

public class TruckCollision : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		Debug.Log(collision.gameObject.tag);
		SoundManager.instance.Collision();
	}
}
