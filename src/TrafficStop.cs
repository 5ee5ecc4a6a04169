/*
 * Moves one traffic vehicle along its navMove path and pauses it while any Player, PlayerBody or
 * Traffic collider overlaps its trigger. Start caches its components and starting pose; each later
 * enable puts it back there and restarts the path, unless the truck is within 14 units, when it
 * disables itself instead.
 */
using SWS;
using UnityEngine;
using UnityEngine.AI;

public class TrafficStop : MonoBehaviour
{
	private void Start()
	{
		this.move = base.GetComponent<navMove>();
		this.audio_source = base.GetComponent<AudioSource>();
		this.starting_point = this.move.startPoint;
		this.starting_pos = base.transform.position;
		this.starting_rot = base.transform.rotation;
		base.GetComponent<NavMeshAgent>().speed = 8f;
		this.first_time = true;
	}

	private void OnEnable()
	{
		// OnEnable runs before Start on first activation, while first_time is still false, so this
		// reset only applies to later enables.
		if (this.first_time)
		{
			base.transform.position = this.starting_pos;
			base.transform.rotation = this.starting_rot;
			float distance = Vector3.Distance(GamePlayInfo.instance.truck.transform.position, base.transform.position);
			if (distance < 14f)
			{
				Debug.Log(distance);
				base.gameObject.SetActive(false);
				return;
			}
			this.move.moveToPath = true;
			this.move.StartMove();
			base.GetComponent<NavMeshAgent>().speed = 8f;
			this.move.Pause(0.5f);
			this.count = 0;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" || other.tag == "PlayerBody" || other.tag == "Traffic")
		{
			this.move.Pause(0f);
			this.count++;
			if (SoundManager.instance.Sound >= 0.1f)
			{
				this.audio_source.volume = 0.1f;
			}
			else
			{
				this.audio_source.volume = SoundManager.instance.Sound / 2f;
			}
			if (other.tag != "Traffic")
			{
				SoundManager.instance.TrafficHorn();
			}
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" || other.tag == "PlayerBody" || other.tag == "Traffic")
		{
			this.count--;
			// Resumes only when every overlap has left: enter, enter, exit leaves count at 1,
			// still paused.
			if (this.count == 0)
			{
				this.move.Pause(0.5f);
				if (SoundManager.instance.Sound >= 0.3f)
				{
					this.audio_source.volume = 0.3f;
					return;
				}
				this.audio_source.volume = SoundManager.instance.Sound;
			}
		}
	}

	private navMove move;

	private AudioSource audio_source;

	private int count;

	private bool first_time;

	private Vector3 starting_pos;

	private Quaternion starting_rot;

	private int starting_point;
}
