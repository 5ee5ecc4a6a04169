/*
 * After a two-second delay, makes this object the distance target.
 */
using UnityEngine;


public class TargetSet : MonoBehaviour
{
    void Start()
    {
        Invoke("Target", 2);
    }


    void Target()
    {
        GamePlayInfo.instance.target_distance.target = gameObject;
    }
}
