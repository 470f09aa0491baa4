using UnityEngine;
using static UnityEngine.GraphicsBuffer;

public class FuelScript : MonoBehaviour
{
    public static GameMaster gm;

    public int scoreForPlayer = 10;
    public float reloadAmt = 10f; 
    public bool isFullReload = true;

    public ParticleSystem deathEffect;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reacts only to a collider named exactly "Plane(Clone)", the default name Unity gives an
    /// instantiated copy of a prefab called Plane.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collisionInfo)
    {

        if (collisionInfo.collider.name == "Plane(Clone)")
        {
            PlayerHealth fuelInfo = GameObject.Find("Plane(Clone)").GetComponent<PlayerHealth>();
            if (isFullReload)
            {
                // A full reload sets fuel to 100 outright; the partial branch adds reloadAmt with
                // no cap.
                fuelInfo.fuel = 100;
            }
            else
            {
                fuelInfo.fuel = fuelInfo.fuel + reloadAmt;
            }
            gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
            gm.points += scoreForPlayer;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs on every destruction of this object; the burst spawns unless the scene is closing.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.scene.isLoaded) Explode();
    }

    void Explode()
    {
        ParticleSystem effect = Instantiate(deathEffect);
        effect.transform.position = transform.position;
        effect.loop = false;
        effect.Play();
        // Removes the particle copy once one cycle has played.
        Destroy(effect.gameObject, effect.duration);
        Destroy(gameObject);
    }
}
