using UnityEngine;

/// <summary>
/// Follows only the target's x, offset by playerX. Height and depth stay where the camera was
/// placed.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;
    private Vector3 tempVec3;
    public Transform targetTransform;

    public float playerX;

    void Start()
    {

    }

    private void LateUpdate()
    {
        // GameMaster clears the target while the player is dead, so the camera holds still until
        // the respawn.
        if (targetTransform == null)
            return;
        tempVec3.x = targetTransform.position.x + playerX;
        tempVec3.y = this.transform.position.y;
        tempVec3.z = this.transform.position.z;
        // SmoothDamp eases toward the goal over roughly smoothTime seconds instead of snapping to
        // it.
        this.transform.position = (Vector3.SmoothDamp(transform.position, tempVec3, ref velocity, smoothTime));
    }
}
