/*
 * Scatters decorative parked vehicles at a junction when the scene starts. Each front slot has a
 * one-in-two chance of getting a random dummy truck, textured with a random customization texture
 * of the vehicle at the same index in Vehicles. Each back slot has the same chance of getting a
 * random back part, and every spawned object goes on layer 19.
 */
using UnityEngine;

public class VehicleJunctionSetup : MonoBehaviour
{
    public GameObject[] front_dummy_truck;
    public GameObject[] back_dummy_part;

    public GameObject[] front_part_position;
    public GameObject[] back_part_position;

    void Start()
    {
        Random.seed = System.DateTime.Now.Millisecond;

        for (int index = 0; index < front_part_position.Length; index++)
        {
            // Integer Range excludes the maximum, so count is 0 or 1.
            int count = Random.Range(0, 2);
            if (count == 1)
            {
                count = Random.Range(0, front_dummy_truck.Length);
                GameObject dummy_truck = Instantiate(front_dummy_truck[count], front_part_position[index].transform.position, front_part_position[index].transform.rotation);

                Material material = new Material(Shader.Find("Mobile/Diffuse"));
                // Gives 0 to 6, so that vehicle needs at least seven customizations, and Vehicles
                // needs an entry for every front_dummy_truck index.
                int texture_index = Random.Range(0, 7);
                material.mainTexture = Vehicles.instance.vehicleInfos[count].customizations[texture_index].texture;
                dummy_truck.transform.Find("Body").GetComponent<MeshRenderer>().material = material;

                dummy_truck.layer = 19;
            }
        }


        for (int index = 0; index < back_part_position.Length; index++)
        {
            int count = Random.Range(0, 2);
            if (count == 1)
            {
                count = Random.Range(0, back_dummy_part.Length);
                GameObject dummy_part = Instantiate(back_dummy_part[count], back_part_position[index].transform.position, back_part_position[index].transform.rotation);

                dummy_part.layer = 19;
            }
        }
    }
}
