/*
 * Brakes the rear wheels of the car two levels up the hierarchy while a collider stays in this
 * trigger, braking from a random upper speed down to a random lower one, then releasing until
 * speed passes the upper one again.
 */
using UnityEngine;

public class carBreakeSpeed : MonoBehaviour {
    public RCCCarControllerV2  car;
    public int maxSpeedInMud, minSpeedInMud;
    public bool unSpeeding = true;
	// Use this for initialization
	void Start () {
        maxSpeedInMud = UnityEngine.Random.Range(10, 20);
        minSpeedInMud = UnityEngine.Random.Range(3, 10);
        car = transform.parent.parent.GetComponent<RCCCarControllerV2>();
	}

    void OnTriggerStay(Collider coll)
    {
        if (car.speed >= maxSpeedInMud)
        {
            unSpeeding = true;
            minSpeedInMud = UnityEngine.Random.Range(3, 10);
        }
        if (car.speed >= minSpeedInMud && unSpeeding)
        {
            // Torque falls as speed rises: brake 100 at speed 10 gives 12.5.
            car.ApplyBrakeTorque(car.RearLeftWheelCollider, car.brake * 1.25f / car.speed);
            car.ApplyBrakeTorque(car.RearRightWheelCollider, car.brake * 1.25f / car.speed);
        }
        else if (unSpeeding)
        {
            // Each release picks a new upper threshold for the next braking cycle.
            maxSpeedInMud = UnityEngine.Random.Range(10, 20);
            unSpeeding = false;
            car.ApplyBrakeTorque(car.RearLeftWheelCollider, 0);
            car.ApplyBrakeTorque(car.RearRightWheelCollider, 0);
        }
       
    }

}
