/*
 * Player shot launched along its own local right axis at speed, with its dust effect playing, and
 * removed after destroyTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 20f;
    public int damage = 40;
    public float destroyTime = 1f;
    public Rigidbody2D rb;
    public ParticleSystem dust;
    void Start()
    {
        

        rb.velocity = transform.right * speed;
        dust.Play();
    }

    private void Update()
    {
        
        dust.Play();
        Destroy(gameObject, destroyTime);
    }

}
