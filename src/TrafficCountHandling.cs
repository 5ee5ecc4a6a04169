/*
 * Shows a random share of a traffic object's children, sized by the saved traffic ratio.
 */
using UnityEngine;

public class TrafficCountHandling : MonoBehaviour {


    float traffic_percent;


	void Start () {
		
	}


    public void TrafficUpdate(GameObject traffic)
    {

        // The ratio is in tenths: 5 gives 0.5, so 10 children yield 5 active.
        traffic_percent = DataStorage.instance.TrafficRatio / 10.0f;

        for(int i = 0; i < traffic.transform.childCount; i++) traffic.transform.GetChild(i).gameObject.SetActive(false);

        int count = (int)(traffic.transform.childCount * traffic_percent);

        // Only draws that land on an inactive child count down, so exactly count distinct children
        // end up active.
        while(count > 0)
        {
            int index = Random.Range(0, traffic.transform.childCount);

            if (!traffic.transform.GetChild(index).gameObject.activeSelf)
            {
                traffic.transform.GetChild(index).gameObject.SetActive(true);

                --count;
            }
        }
    }
}
