using UnityEngine;

/// <summary>
/// Sits on a wheel two levels below its vehicle's carStatsBox, which counts the wheels in mud again
/// on each change.
/// </summary>
public class MudChecker : MonoBehaviour
{
    public bool InMud;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Mud"))
        {
            InMud = true;
            transform.parent.parent.GetComponent<carStatsBox>().CheckWheel();
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("Mud"))
        {
            InMud = false;
            transform.parent.parent.GetComponent<carStatsBox>().CheckWheel();
        }
    }
}
