/*
 * Follows the player's campos child at the distance and direction the camera had from it at
 * startup. When geometry blocks the view it pulls in toward the target, and it eases both its
 * position and its look point each frame.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour
{
    private Vector3 pos;
    public LayerMask layerMask;
    private Vector3 offset;
    public Transform target;
    private Vector3 lookPos;
    private float length;
    private float speed;

    void Start()
    {
        target = GameController.Instance.GetPlayer().transform.Find("campos");
        // Storing the offset in the target's local space lets it turn with the target, and length
        // limits the wall check to that distance.
        offset = target.InverseTransformPoint(transform.position);
        length = offset.magnitude;
        lookPos = target.position;
    }

    void LateUpdate()
    {
        WallClip();
        // A factor of 5 × deltaTime covers about a twelfth of the remaining distance per frame at
        // 60 frames per second.
        transform.position = Vector3.Lerp(transform.position, pos, 5.0f * Time.deltaTime);
        lookPos = Vector3.Lerp(lookPos, target.position, 5.0f * Time.deltaTime);
        // Passing target.up makes the camera roll with the target instead of keeping world up.
        transform.LookAt(lookPos, target.up);
    }

    void WallClip()
    {
        Ray ray = new Ray(target.position, target.TransformPoint(offset) - target.position);
        RaycastHit hit;
        // A hit on layerMask within length places the camera at the hit point, which keeps it on
        // the target's side of the obstacle.
        if (Physics.Raycast(ray, out hit, length, layerMask))
        {
            pos = hit.point;
        }
        else
        {
            pos = target.TransformPoint(offset);
        }
    }
}
