using UnityEngine;

public class iLook : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Re-aims every frame, so a moving target is followed.
        transform.LookAt(target);
	}
}
