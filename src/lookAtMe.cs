using UnityEngine;
using UnityEngine.UI;

public class lookAtMe : MonoBehaviour { 
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
        // Camera.main is read each frame, so a camera switch is followed.
        transform.LookAt(Camera.main.transform);
	}
}  
