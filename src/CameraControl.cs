using UnityEngine;

/// <summary>
/// Gameplay cameras: the main camera follows the truck, the workshop camera shows the service,
/// and the game-over view ends the level.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public GameObject main_camera;
    public GameObject workshop_camera;

    public Vector3 truck_offset;        // Truck alone
    public Vector3 trailer_offset;      // Truck with its trailer

    Vector3 offset;
    bool follow;

    void Update()
    {
        if (follow)
        {
            main_camera.transform.position = GamePlayInfo.instance.truck.transform.position + offset;
        }
    }

    public void SetCamera()
    {
        FollowTruck(truck_offset);
    }

    public void ReSetCamera()
    {
        FollowTruck(trailer_offset);
    }

    public void workshopView()
    {
        follow = false;
        main_camera.SetActive(false);
        workshop_camera.SetActive(true);
    }

    /// <summary>
    /// Shows the game-over view, then completes the level.
    /// </summary>
    public void LevelCompleteView()
    {
        follow = false;
        main_camera.SetActive(false);
        GamePlayInfo.instance.game_over_view.gameObject.SetActive(true);
        GamePlayInfo.instance.game_manager.LevelComplete();
    }

    void FollowTruck(Vector3 value)
    {
        offset = value;
        follow = true;
        main_camera.SetActive(true);
        workshop_camera.SetActive(false);
    }
}
