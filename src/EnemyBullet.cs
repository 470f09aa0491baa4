/*
 * Enemy shell that flies diagonally upward. Each frame it sets its horizontal direction from the
 * facingRight flag of an object tagged Enemy, if that object has a Tank1MovementScript. On hitting
 * the player plane it plays the scene's PlayerExplosion effect and subtracts damage from the
 * plane's PlayerHealth.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 40;
    public float destroyTime = 1f;
    public Rigidbody2D rb;
    bool facingRight;
    public ParticleSystem dust;
    void Start()
    {

        Vector3 direction = new Vector3(1, 1, 0);
        rb.velocity = direction * speed;
        dust.Play();
    }

    private void Update()
    {
        dust.Play();
        GameObject tank = GameObject.FindGameObjectWithTag("Enemy");
        if (tank != null)
        {
            Tank1MovementScript tankMovement = tank.GetComponent<Tank1MovementScript>();
            if (tankMovement != null)
            {
                facingRight = tankMovement.facingRight;
                // With speed 10 the velocity is (10, 10) or (-10, 10). The z of the Vector3 is
                // dropped when it is assigned to the 2D velocity, so the shell moves at about 14.1
                // units per second.
                if (facingRight == true)
                {
                    Vector3 direction = new Vector3(1, 1, 1);
                    rb.velocity = direction * speed;
 
                }
                else
                {
                    Vector3 direction = new Vector3(-1, 1, 1);
                    rb.velocity = direction * speed;
                }
            }



        }

        Destroy(gameObject, destroyTime);
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        print("col bef");
        // The player is matched by its instance name and then looked up again by that name to
        // reach its PlayerHealth.
        if (collisionInfo.collider.name == "Plane(Clone)")
        {

            print("col");
            PlayerHealth playerH = GameObject.Find("Plane(Clone)").GetComponent<PlayerHealth>();

            GameObject playerParticle = GameObject.Find("PlayerExplosion");
            ParticleSystem playerPS = playerParticle.GetComponent<ParticleSystem>();
            playerPS.Play();
            playerH.health -= damage;
        }
    }
}
