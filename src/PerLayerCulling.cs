/*
 * At start, gives the attached camera a culling distance for each layer.
 */
using UnityEngine;

public class PerLayerCulling : MonoBehaviour
{
    public float[] distances = new float[32];

    void Start()
    {
        GetComponent<Camera>().layerCullDistances = distances;
    }
}
