using UnityEngine;

public class TargetDistance : MonoBehaviour {


    public GameObject target;

    float distance;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Shows nothing until TargetSet assigns a target.
        if (target != null)
        {
           // Truncated to whole units for display.
           distance =  Vector3.Distance(transform.position, target.transform.position);

            GamePlayInfo.instance.ui_manager.Destination((int)distance);
        }
	}
}
