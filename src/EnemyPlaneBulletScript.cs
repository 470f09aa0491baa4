/*
 * Enemy plane shot that travels straight left at speed. On hitting the player plane it subtracts
 * damage from the plane's health and plays the plane's own ParticleSystem.
 */
using UnityEngine;

public class EnemyPlaneBulletScript : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 10;
    public float destroyTime = 1f;
    public Rigidbody2D rb;
    public ParticleSystem dust;
    public ParticleSystem explosion;
    void Start()
    {

        Vector3 direction = new Vector3(-1, 0, 0);
        rb.velocity = direction * speed;
        dust.Play();
    }

    private void Update()
    {
        dust.Play();
        Destroy(gameObject, destroyTime);
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {

        if (collisionInfo.collider.name == "Plane(Clone)")
        {
            GameObject player = GameObject.Find("Plane(Clone)");
            player.GetComponent<PlayerHealth>().health -= damage;
              
            // This replaces whatever was assigned to explosion with the player's ParticleSystem.
            explosion = player.GetComponent<ParticleSystem>();
            explosion.Play();


        }
    }
}
