using UnityEngine;

/// <summary>
/// The on-screen steering wheel's rotation, referenced by GamePlayInfo.
/// </summary>
public class SteeringWheelRotation : MonoBehaviour
{
}
