/*
 * Eases the object's local roll back toward level while there is ground below it. Each physics
 * step casts two rays from raycastOrigin: one along the object's own down axis for 2 units and one
 * straight down in world space for 10 units. The roll is corrected when only the world ray hits,
 * or when the world ray finds ground nearer than the local ray does.
 */
using UnityEngine;

public class SurfaceNormal : MonoBehaviour
{
    public Transform raycastOrigin;
    public LayerMask layerMask;
    private RaycastHit hitDownFromObject;
    private RaycastHit hitDownWorld;

    private void Start()
    {
        hitDownFromObject = new RaycastHit(); 
        hitDownWorld = new RaycastHit(); 
    }

    private void FixedUpdate()
    {
        RaycastDownWorld();
        RaycastDownFromObject();

        // On flat ground a tilted object's own down ray meets the ground farther away than the
        // world ray, so a larger local distance signals a lean to correct.
        if (hitDownFromObject.collider != null && hitDownWorld.collider != null)
        {
            if (hitDownFromObject.distance > hitDownWorld.distance)
                ApplyFromWorld();
        }
        else if (hitDownWorld.collider != null)
        {
            ApplyFromWorld();
        }
    }

    private void ApplyFromWorld()
    {
        // The target is 0 or 360, whichever is nearer. A roll of 20 eases toward 0 and a roll of
        // 340 toward 360, rather than swinging through 180.
        if (transform.localEulerAngles.z < 180)
        {
            // Only z changes, because x and y are passed in as their current values. Inside
            // FixedUpdate, deltaTime is the fixed step, so each step closes 2 × that step of the
            // remaining gap.
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), 2f * Time.deltaTime);
        }
        else
        {
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 360), 2f * Time.deltaTime);
        }
    }

    private void RaycastDownFromObject()
    {
        Ray ray = new Ray(raycastOrigin.position, -transform.up);
        // When nothing is hit, Raycast leaves the hit at its default with a null collider, which
        // FixedUpdate reads as a miss.
        Physics.Raycast(ray, out hitDownFromObject, 2, layerMask);
    }

    private void RaycastDownWorld()
    {
        Ray ray = new Ray(raycastOrigin.position, Vector3.down);
        Physics.Raycast(ray, out hitDownWorld, 10, layerMask);
    }
}
