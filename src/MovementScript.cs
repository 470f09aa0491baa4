using UnityEngine;

/// <summary>
/// Player plane control. The joystick sets Rigidbody velocity, and the arrow keys nudge the
/// position directly.
/// </summary>
public class MovementScript : MonoBehaviour
{

    public float speed = 1.5f;
    public ParticleSystem dust;

    public ParticleSystem deathEffect;

    private float dirX;
    private float dirY;
    Rigidbody2D rb;
    protected Joystick joystick;
    // Start is called before the first frame update
    void Start()
    {
        dust.Play();
        joystick = FindObjectOfType<Joystick>();
        rb = GetComponent<Rigidbody2D>();  
    }

    /// <summary>
    /// Any destruction of the plane, including KillPlayer, spawns the death effect here; a scene
    /// that is closing spawns nothing.
    /// </summary>
    void OnDestroy() {
        if (gameObject.scene.isLoaded) Explode();
    }

    // Update is called once per frame
    void Update()
    {

        dust.Play();

        // Full tilt gives speed units per second.
        dirX = joystick.Horizontal * speed;
        dirY = joystick.Vertical * speed;

        rb.velocity = new Vector2(dirX, dirY);

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Arrow keys move speed/100 units per second, which is 0.015 with the default.
            transform.position += Vector3.left * speed / 100f * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += Vector3.right * speed / 100f * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.position += Vector3.up * speed / 100f * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.position += Vector3.down * speed / 100f * Time.deltaTime;
        }

    }

    void Explode() {
        ParticleSystem effect = Instantiate(deathEffect);
        effect.transform.position = transform.position;
        effect.loop = false;
        effect.Play();
        Destroy(effect.gameObject,effect.duration);
        Destroy(gameObject);
    }
}
