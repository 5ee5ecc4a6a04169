/*
 * Shows one traffic group only while the player is inside this trigger and hides it on exit. Start
 * hides the group, gives each child a linear 3D falloff between 5 and 20 units, then applies the
 * capped volume; entering also reports the group to the traffic counter, and pause and resume act
 * only while it is shown.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrafficPathsHandling : MonoBehaviour
{
	private void Start()
	{
		this.traffic.SetActive(false);
		// Every direct child of traffic needs an AudioSource, and the 0.3 set here is overwritten
		// by TrafficSound.
		for (int i = 0; i < this.traffic.transform.childCount; i++)
		{
			AudioSource audio_source = this.traffic.transform.GetChild(i).GetComponent<AudioSource>();
			audio_source.volume = 0.3f;
			audio_source.rolloffMode = AudioRolloffMode.Linear;
			audio_source.spatialBlend = 1f;
			audio_source.minDistance = 5f;
			audio_source.maxDistance = 20f;
		}
		this.TrafficSound();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			this.traffic.SetActive(true);
			GamePlayInfo.instance.traffic_count.TrafficUpdate(this.traffic);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			this.traffic.SetActive(false);
		}
	}

	private void TrafficDensityUpdate()
	{
		if (this.traffic.activeSelf)
		{
			GamePlayInfo.instance.traffic_count.TrafficUpdate(this.traffic);
		}
	}

	public void StopTraffic()
	{
		if (this.traffic.activeSelf)
		{
			for (int i = 0; i < this.traffic.transform.childCount; i++)
			{
				this.traffic.transform.GetChild(i).GetComponent<NavMeshAgent>().speed = 0f;
			}
		}
	}

	public void ResumeTraffic()
	{
		if (this.traffic.activeSelf)
		{
			for (int i = 0; i < this.traffic.transform.childCount; i++)
			{
				this.traffic.transform.GetChild(i).GetComponent<NavMeshAgent>().speed = 5f;
			}
		}
	}

	public void TrafficSound()
	{
		float volume;
		// Caps at 0.3: a sound level of 0.5 gives 0.3, while 0.2 gives 0.2.
		if (SoundManager.instance.Sound >= 0.3)
		{
			volume = 0.3f;
		}
		else
		{
			volume = SoundManager.instance.Sound;
		}
		for (int i = 0; i < this.traffic.transform.childCount; i++)
		{
			this.traffic.transform.GetChild(i).GetComponent<AudioSource>().volume = volume;
		}
	}

	public GameObject traffic;

	private bool first_time;
}
