/*
 * Switches an animated character into free physics when a hard collision arrives, then snaps it
 * back after one second. Start records each child rigidbody's local pose and parks the bodies with
 * gravity and collisions off. OnCollisionEnter picks the launch velocity and calls
 * DeattachRagdoll, which hands the bodies to physics, takes control away from the car controller
 * and starts RestoreRagdoll. That coroutine waits one second and calls ReattachRagdoll, which
 * restores the recorded poses and gives control back.
 */
using UnityEngine;

public class RagdollToggler : MonoBehaviour
{
    public Animator ragdollAnimator;
    private Transform parent;
    public Rigidbody[] rbs;
    private CharacterJoint[] characterJoints;
    private Vector3 impulse;
    private RCCCarControllerV2 controller;
    public float minVelocity = 60f;
    public float ragdollMass = 120f;
    private Vector3[] originPositions;
    private Quaternion[] originRotations;
    public GameObject[] objectsToDetach;

    private void Start()
    {
        rbs = ragdollAnimator.GetComponentsInChildren<Rigidbody>();
        characterJoints = ragdollAnimator.GetComponentsInChildren<CharacterJoint>();
        controller = GetComponent<RCCCarControllerV2>();
        // The ragdoll hangs from the animator; ReattachRagdoll puts the detached objects back there.
        parent = ragdollAnimator.transform;
        // The pose arrays are indexed in step with rbs, so ReattachRagdoll can match each body to
        // its saved local position and rotation.
        originPositions = new Vector3[rbs.Length];
        originRotations = new Quaternion[rbs.Length];
        for (var i = 0; i < rbs.Length; i++)
        {
            originPositions[i] = rbs[i].transform.localPosition;
            originRotations[i] = rbs[i].transform.localRotation;
            // With gravity and collisions off, the bodies just follow the animator until a crash.
            rbs[i].useGravity = false;
            rbs[i].detectCollisions = false;
        }
    }

    private void Update()
    {
    }

    public void ReattachRagdoll()
    {
        for (var i = 0; i < objectsToDetach.Length; i++)
        {
            objectsToDetach[i].transform.parent = parent;
        }

        for (var i = 0; i < rbs.Length; i++)
        {
            rbs[i].transform.localPosition = originPositions[i];
            rbs[i].transform.localRotation = originRotations[i];
            rbs[i].useGravity = false;
            rbs[i].detectCollisions = false;
            // Zeroing velocity stops the bodies drifting after the pose is restored.
            rbs[i].velocity = Vector3.zero;
        }

        ragdollAnimator.enabled = true;
        controller.canControl = true;
    }

    private void DeattachRagdoll()
    {
        // The animator is turned off first so that it does not overwrite the physics-driven pose.
        ragdollAnimator.enabled = false;
        controller.canControl = false;
        for (var i = 0; i < rbs.Length; i++)
        {
            // Each body gets the same velocity rather than a force, so the whole ragdoll is thrown
            // as one piece.
            rbs[i].velocity = impulse;
            rbs[i].useGravity = true;
            rbs[i].detectCollisions = true;
        }

        StartCoroutine(RestoreRagdoll());
    }

    private System.Collections.IEnumerator RestoreRagdoll()
    {
        yield return new WaitForSeconds(1f);
        ReattachRagdoll();
        yield break;
    }

    private void OnCollisionEnter(Collision col)
    {
        Debug.DrawLine(col.contacts[0].point, col.contacts[0].point + col.relativeVelocity);
        if (col.relativeVelocity.magnitude > minVelocity)
        {
            // Example: a hit with a relative velocity of magnitude 72 passes the default threshold
            // of 60 and gives a launch speed of 72 / 120 = 0.6, pointing opposite the relative
            // velocity.
            impulse = -col.relativeVelocity / ragdollMass;
            DeattachRagdoll();
        }
    }
}
