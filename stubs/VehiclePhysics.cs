// Stand-in for the outside vehicle physics package (not the package itself): the controller's data
// and the mobile input calls the game makes. There is no physics: the host sets speed and velocity.
using UnityEngine;

namespace NWH.VehiclePhysics
{
    public class InputStates
    {
        public float Vertical;
        public bool Handbrake;
    }

    public class Engine
    {
        public float maxPower;
    }

    public class VehicleController : MonoBehaviour
    {
        public InputStates input = new InputStates();
        public Engine engine = new Engine();
        public float ForwardVelocity;
        public float Speed;
        public bool Active;
    }

    public class MobileInputManager : MonoBehaviour
    {
        public VehicleController vehicleController;

        public void ThrottleUp()
        {
            if (vehicleController.input.Vertical > 0f) vehicleController.input.Vertical = 0f;
        }

        public void BrakeUp()
        {
            if (vehicleController.input.Vertical < 0f) vehicleController.input.Vertical = 0f;
        }

        public void HandBrakeDown() { vehicleController.input.Handbrake = true; }

        public void HandBrakeUp() { vehicleController.input.Handbrake = false; }
    }

    public class DesktopInputManager : MonoBehaviour
    {
        public VehicleController vehicleController;
    }

    public class SteeringWheel : MonoBehaviour
    {
    }
}
