/*
 * Smoothly follows the target's x position plus the playerX offset, while the camera keeps its own
 * y and z.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;
    private Vector3 goalPosition;
    public Transform targetTransform;

    public float playerX;

    void Start()
    {

    }

    /// <summary>
    /// This runs in LateUpdate so the target has already moved this frame. A null target, which is
    /// set while the player is dead, leaves the camera where it is.
    /// </summary>
    private void LateUpdate()
    {
        if (targetTransform == null)
            return;
        goalPosition.x = targetTransform.position.x + playerX;
        goalPosition.y = this.transform.position.y;
        goalPosition.z = this.transform.position.z;
        this.transform.position = Vector3.SmoothDamp(transform.position, goalPosition, ref velocity, smoothTime);
    }
}
