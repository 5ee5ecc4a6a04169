using UnityEngine;

/// <summary>
/// Garage camera: moves smoothly to the view of the truck being shown.
/// </summary>
public class CameraAnim : MonoBehaviour
{
    public Transform[] views;       // One view per truck
    public float speed;

    Transform target;

    void Update()
    {
        if (target != null)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, speed * Time.deltaTime);
        }
    }

    public void StartViewAnim(int index)
    {
        target = views[index];
    }
}
