using UnityEngine;

/// <summary>
/// Joystick mover that turns the object so its up axis points along the input.
/// </summary>
public class Player2DExample : MonoBehaviour
{
    public float moveSpeed = 8f;
    public Joystick joystick;

    private void Update()
    {
       
        Vector3 moveDir = Vector3.right * joystick.Horizontal + Vector3.up * joystick.Vertical;
        // using the joystick x/y as direction that will be used as a movement input.

        if (moveDir != Vector3.zero) // checking if moveDir needs to change or not.
        {
            transform.rotation = Quaternion.LookRotation(Vector3.forward, moveDir); // setting the look rotation of our player to face the direction of the movement

            // Moving in world space keeps the new rotation from bending the path. Half tilt moves
            // at half moveSpeed.
            transform.Translate(moveDir * moveSpeed * Time.deltaTime, Space.World);
            // now moving the player based on the input values that we got before,
            // and smoothing it with our own speed and time.deltatime which is (elapsed time since the last frame)

        }

    }
}
