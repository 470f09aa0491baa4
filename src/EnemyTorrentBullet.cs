/*
 * Enemy turret shot flying up and to the right, with velocity (10, 10) by default. On hitting the
 * player plane it subtracts damage and destroys the plane once health is 0 or less.
 */
using UnityEngine;

public class EnemyTorrentBullet : MonoBehaviour
{
    public float speed = 10f;
    public int damage = 40;
    public float destroyTime = 1f;
    public Rigidbody2D rb;

    void Start()
    {

        Vector3 direction = new Vector3(1, 1, 0);
        rb.velocity = direction * speed;
    }

    private void Update()
    {

        Destroy(gameObject, destroyTime);
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.collider.name == "Plane(Clone)")
        {
            print("Player col");
            GameObject player = GameObject.Find("Plane(Clone)");
            PlayerHealth playerH = player.GetComponent<PlayerHealth>();
            playerH.health -= damage;
            print(playerH.health);
            // With damage 40 and 100 starting health, health goes 60, 20, -20, so the third hit
            // destroys the plane.
            if (playerH.health <= 0)
            {
                Destroy(player);
            }
        }
    }
}
