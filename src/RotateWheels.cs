using UnityEngine;

public class RotateWheels : MonoBehaviour
{
    public Transform rid;
    public bool forward;
    public int gear;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spin rate is speed times 25 degrees per second about local x: speed 2 turns 50 degrees
        // each second.
        if (AnimController.Instance._speed > 0.05f)
        {
            transform.Rotate(new Vector3(Time.deltaTime * AnimController.Instance._speed* 25, 0, 0));
        }
	}
}
