using UnityEngine;

/// <summary>
/// The game-over camera view; CameraControl switches its object on at level complete.
/// </summary>
public class CamAnimator : MonoBehaviour
{
}
