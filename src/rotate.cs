using UnityEngine;

public class rotate : MonoBehaviour
{
	public int speed;


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		// Turns speed degrees per frame around local Z, so the rate depends on frame rate. A speed
		// of 5 at 60 fps is 300 degrees a second.
		transform.localEulerAngles += speed * Vector3.forward;

	}
}
