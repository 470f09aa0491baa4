/*
 * Level terrain that, on collision with the player plane, subtracts damage from the plane's health
 * and plays the GridCollisionParticle effect, which it finds by name.
 */
using UnityEngine;

public class TilemapScript : MonoBehaviour
{
    public int damage = 10;
    public ParticleSystem particles;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.collider.name == "Plane(Clone)")
        {
            PlayerHealth playerH = GameObject.Find("Plane(Clone)").GetComponent<PlayerHealth>();
            playerH.health -= damage;
            // On each hit the particles field is replaced by the scene's GridCollisionParticle.
            particles = GameObject.Find("GridCollisionParticle").GetComponent<ParticleSystem>();
            particles.Play();
            print(playerH.health);

        }
    }
}
