// Stand-in for the vehicle-physics asset (RCC car controller and camera, RMC motorcycle controller):
// the members the game's scripts call, nothing simulated. Speeds are read from the Rigidbody's
// velocity in km/h; the inputs are the player's hands, set by the host.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float steerInput;
    public float brakeInput;
    public bool canControl = true;
    public float brake = 2000f;
    public WheelCollider RearLeftWheelCollider;
    public WheelCollider RearRightWheelCollider;

    public float speed { get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; } }

    public void ApplyBrakeTorque(WheelCollider wheel, float torque)
    {
        wheel.brakeTorque = torque;
    }
}

public class RMCRealisticMotorcycleController : MonoBehaviour
{
    public float EngineTorque;
    public float maxSpeed;

    public float Speed { get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; } }
}

/// <summary>
/// Sits behind and above playerCar, looking at it.
/// </summary>
public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;

    void LateUpdate()
    {
        transform.position = playerCar.position - playerCar.forward * 6f + Vector3.up * 2f;
        transform.LookAt(playerCar);
    }
}
