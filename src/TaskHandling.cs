/*
 * Registers itself with GamePlayInfo and turns on one parking object per call, in array order; the
 * call after the last one stops the vehicle and shows the level-complete camera.
 */
using UnityEngine;

public class TaskHandling : MonoBehaviour {


    public GameObject[] parking;

    int index;

	// Use this for initialization
	void Start () {


        GamePlayInfo.instance.task_handling = this;

	}
	
	// Update is called once per frame
	void Update () {
		
	}



    public void ActiveNextParking()
    {
        if (index < parking.Length)
        {
            parking[index++].SetActive(true);
        }

        else
        {
            GamePlayInfo.instance.vehicle_setting.StopVehicle();

            GamePlayInfo.instance.camera_control.LevelCompleteView();
        }
    }

   
}
