/*
 * Player bomb that is nudged down by one frame's distance on start, plays dust, and is removed
 * after destroyTime seconds; this class sets no velocity.
 */
using UnityEngine;

public class BulletBombScript: MonoBehaviour
{
    public float speed = 20f;
    public int damage = 40;
    public float destroyTime = 1f;
    public Rigidbody2D rb;
    public ParticleSystem dust;
    
    private void Start()
    {

        transform.Translate(Vector3.down * Time.deltaTime);
        dust.Play();
    }

    private void Update()
    {
        
        dust.Play();
        Destroy(gameObject, destroyTime);
    }
    
}
