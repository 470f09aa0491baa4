/*
 * Enemy tank that patrols along x, from leftLimit left of its start to rightLimit right of it. It
 * turns at each end and whenever it hits the Tilemap. EnemyBullet reads its facingRight flag to
 * aim its shells. Hits from Bullet or BulletBomb clones play an effect and sound and remove
 * hitVolume health. At 0 or less health the tank scores for the player and explodes.
 */
using UnityEngine;

public class Tank1MovementScript : MonoBehaviour
{

    public float rightLimit = 2.5f;
    public float leftLimit = 1f;
    public float speed = 2f;
    private int direction = 1;
    public bool facingRight = false;
    public float health = 100f;
    public float hitVolume = 10f;
    public ParticleSystem explosion;
    public int scoreForPlayer = 10;
    public ParticleSystem deathExplosion;
    private float originalPosition;
    public static GameMaster gm;
    private AudioSource audio;
    public AudioClip explosionClip;
    public AudioClip hit;
    public bool ismoving = true;
    private Renderer rend;
    void Start()
    {
        
        originalPosition = transform.position.x;
        rend = GetComponent<Renderer>();
        rend.enabled = true;
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
 
        if (ismoving)
        {
            
            // From a start at x 0, the defaults give a patrol between -1 and 2.5. At each edge the
            // direction reverses and the sprite mirrors. facingRight is set after Flip, so the
            // flag matches the new direction.
            if (transform.position.x > originalPosition + rightLimit)
            {
                direction = -1;
                Flip();
                facingRight = false;
            }
            else if (transform.position.x < originalPosition - leftLimit)
            {
                direction = 1;
                Flip();
                facingRight = true;
            }
            transform.Translate(Vector3.right * direction * speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Mirrors the sprite by negating the x scale and toggles facingRight; callers may overwrite
    /// the flag afterwards.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.collider.name == "Bullet(Clone)" || collisionInfo.collider.name == "BulletBomb(Clone)")
        {
            explosion.Play();
            audio.clip = hit;
            audio.Play();
            health -= hitVolume;
            print("COL");
            print(health);
            if (health <= 0)
            {

                gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
                gm.points += scoreForPlayer;

                Explode();

            }
        }

        if (collisionInfo.collider.name == "Tilemap")
        {
            // Flip toggles facingRight and the line after it toggles the flag again. A Tilemap
            // bounce therefore reverses the movement and the sprite but leaves the flag unchanged.
            // The tank then takes one step in its new direction at once.
            direction = -direction;
            Flip();
            facingRight = !facingRight;
            transform.Translate(Vector3.right * direction * speed * Time.deltaTime);
            
        }

    }

    void Explode() {
        ParticleSystem effect = Instantiate(deathExplosion);
        effect.transform.position = transform.position;
        effect.loop = false;
        effect.Play();
        audio.clip = explosionClip;
        audio.Play();
        Destroy(effect.gameObject, effect.duration);
        // The tank is hidden rather than destroyed at once, so the explosion clip can finish on
        // this object's AudioSource. Its collider goes too, so later hits count for nothing.
        rend.enabled = false;
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, audio.clip.length);
    }

}
