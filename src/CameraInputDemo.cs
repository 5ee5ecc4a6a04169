/*
 * Keeps the spline mover paused at its start until the up arrow is pressed. An on-screen info box
 * is drawn whenever the tween is not playing, and ShowInformation replaces that box's text.
 */
using UnityEngine;
using DG.Tweening;

public class CameraInputDemo : MonoBehaviour
{

	public string infoText = "Welcome to this customized input example";
	private SWS.splineMove myMove;
	// Use this for initialization
	void Start ()
	{
		myMove = gameObject.GetComponent<SWS.splineMove>();
		myMove.StartMove();
		myMove.Pause(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only a tween that exists and is paused reacts to the up arrow, so the key does nothing
		// while the object is moving.
		if (myMove.tween == null || myMove.tween.IsPlaying())
			return;

		if (Input.GetKeyDown (KeyCode.UpArrow))
			myMove.Resume();
	}

	void OnGUI ()
	{
		if (myMove.tween != null && myMove.tween.IsPlaying())
			return;

		GUI.Box (new Rect(Screen.width-150, Screen.height/2, 150, 100), "");
		GUI.Label (new Rect(Screen.width-130, Screen.height/2+10, 110, 90), infoText);
	}

	public void ShowInformation (string text)
	{
		infoText = text;
	}

}
