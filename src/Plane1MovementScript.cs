/*
 * Enemy plane that bobs vertically above its start point and can be shot down. It rises at speed
 * until it is heightlimit above the start, falls back, rests just below the start for timelimit
 * seconds, then rises again. Each hit from a Bullet or BulletBomb clone plays the hit effect and
 * sound and removes hitVolume health. At 0 or less health it adds scoreForPlayer to GameMaster's
 * points and explodes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Plane1MovementScript : MonoBehaviour
{
    private float direction = 1;
    public float speed = 1.5f;
    Vector3 startPosition;
    public float heightlimit = 0.8f;
    public float timecount;
    public float timelimit;
    public float health = 100f;
    public float hitVolume = 10f;
    public ParticleSystem explosion;
    public int scoreForPlayer = 10;
    public ParticleSystem deathExplosion;
    public static GameMaster gm;
    private AudioSource audio;
    public AudioClip explosionClip;
    public AudioClip hit;
    public Renderer rend;

    void Start()
    {
        startPosition = transform.position;
        rend = GetComponent<Renderer>();
        rend.enabled = true;
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        transform.Translate(0, direction * speed * Time.deltaTime, 0);

        // With speed 1.5 and heightlimit 0.8, the climb takes about 0.53 seconds.
        if (transform.position.y > startPosition.y + heightlimit)
        {
            direction = -1;
        }
        if (transform.position.y < startPosition.y)
        {
            // A direction of 0 holds the plane still while timecount builds up. Once timecount
            // passes timelimit the climb restarts and the count resets.
            direction = 0;
            timecount += Time.deltaTime;
            if (timecount > timelimit)
            {
                direction = 1;
                timecount = 0;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {

        if ((collisionInfo.collider.name == "Bullet(Clone)" || collisionInfo.collider.name == "BulletBomb(Clone)")) {
            explosion.Play();
            audio.clip = hit;
            audio.Play();
            // With the defaults of 100 health and 10 per hit, the tenth hit brings health to 0.
            health -= hitVolume;
            if (health <= 0)
            {
                gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
                gm.points += scoreForPlayer;
                Explode();
            }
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
        // The plane is hidden rather than destroyed at once, so the explosion clip can finish on
        // this object's AudioSource. Its collider goes too, so later hits count for nothing.
        rend.enabled = false;
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, audio.clip.length);
    }    
}
