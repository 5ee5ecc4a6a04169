/*
 * Holds a trailer's vehicle light sets, assigned in the Inspector.
 */
using UnityEngine;

public class TrailerLights : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public VehicleLights[] trailer_lights;
}
