/*
 * Shows refill_trigger while a Player-tagged collider is inside this trigger volume, and hides it
 * again when that collider leaves.
 */
using UnityEngine;

public class ActiveFuelTriggers : MonoBehaviour
{
    public GameObject refill_trigger;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            refill_trigger.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            refill_trigger.SetActive(false);
        }
    }
}
