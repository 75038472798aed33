/*
 * Watches the vehicle's roll and calls the game controller's rescue once it has lain on its side
 * for longer than respawnTime, timed from the last frame when it was not on its side.
 */
using UnityEngine;

public class RollChecker : MonoBehaviour
{
    private Coroutine coroutine;
    public float lastNormalTime;
    public float respawnTime = 3.0f;

    private void Start()
    {
        lastNormalTime = Time.time;
    }

    private void LateUpdate()
    {
        float xValue = transform.localEulerAngles.x;
        float zValue = transform.localEulerAngles.z;

        bool invertedRoll = (xValue > 40.0f && xValue < 60.0f) || (xValue > 310.0f && xValue < 320.0f);
        // Local Euler angles come back in the range 0..360, so a roll of -90 degrees reads as 270
        // and falls in the right-side band.
        bool sideleftRoll = zValue > 45.0f && zValue < 135.0f;
        bool sideRightRoll = zValue > 225.0f && zValue < 315.0f;

        if (sideleftRoll || sideRightRoll)
        {
            // Example: if the vehicle was last upright at t = 10 and respawnTime is 3, the rescue
            // fires every frame after t = 13 until the roll leaves both bands.
            if (lastNormalTime + respawnTime < Time.time)
            {
                GameController.Instance.ResqueBike();
            }
        }
        else
        {
            lastNormalTime = Time.time;
        }
    }
}
