/*
 * Registers itself as the current parking spot on start and swaps its renderer between mat[0] and
 * mat[1] as a Player-tagged collider enters or leaves.
 */
using UnityEngine;

public class ParkingColor : MonoBehaviour {

    public Material[] mat;
    Renderer rend;
    Animator anim;

    bool level_complete;

	void Start () {

        rend = transform.GetComponent<Renderer>();
        anim = transform.GetChild(0).GetComponent<Animator>();

        rend.material = mat[0];

        // Overwrites current_parking, so the last spot to start is the one registered.
        GamePlayInfo.instance.current_parking = this.gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !level_complete)
        {
            rend.material = mat[1];
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && !level_complete)
        {
            rend.material = mat[0];
        }
    }
}
