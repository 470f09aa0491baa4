/*
 * Runs the level session: it spawns the player plane, shows the score, and reads the plane's
 * health and fuel each frame to decide when a life is lost. RespawnPlayer creates the plane and
 * points the camera at it, and KillPlayer destroys it and clears the camera target. Lives count
 * down 3, 2, 1, 0, and each loss removes one heart object. Only the loss of the last life skips
 * the respawn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Static handle that Start fills from the object tagged GM when it is still null.
    /// </summary>
    public static GameMaster gm;

    public int lives = 3;
    private float health = 100f;
    public int points;
    public float tempHealth;
    public int spawnDelay = 2;
    public Text scoreText;
    public GameObject player;
    public Transform spawnPoint;
    public GameObject level1;
    
    public float tempFuelLevel = 100f;
    public float fuelLevel = 100f;

    private int limit = 25;
    private int count;


    public GameObject liveHeart3;
    public GameObject liveHeart2;
    public GameObject liveHeart1;

    public GameObject wellDone;

    private AudioSource audio;

    void Start()
    {
        
        if (gm == null)
        {
            gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();

        }

        // The first plane appears half a second after the scene starts, and the level1 object is
        // removed after one second.
        Invoke("RespawnPlayer", .5f);
        scoreText.text = points.ToString();
        Destroy(level1,1.0f);

        wellDone.SetActive(false);
    }

    public void RespawnPlayer() {
        // Loads the plane prefab from Resources, resets its health to 100, moves it to spawnPoint
        // and makes the camera follow it.
        GameObject p = Instantiate (Resources.Load("plane", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        p.GetComponent<PlayerHealth>().health = 100f;
        p.transform.position = spawnPoint.position;
        Camera.main.GetComponent<CameraScript>().targetTransform = p.transform;
        count++;
    }

    public void KillPlayer(GameObject ph) {
        GetComponent<AudioSource>().Play();
        Destroy(ph);
        Camera.main.GetComponent<CameraScript>().targetTransform = null;
    }

    private void Update() {
        


        scoreText.text = points.ToString();

        //health checks:
        GameObject p = GameObject.Find("Plane(Clone)");
        // Between KillPlayer and the delayed respawn no plane is found, so no further lives are
        // taken until the new plane exists.
        if (p != null)
        {
            PlayerHealth playerHealth = p.GetComponent<PlayerHealth>();
            health = playerHealth.health;
            fuelLevel = playerHealth.fuel;
 

            //respawning with hearts
            if (health <= 0 && lives == 3)
            {
                
                lives--;
                Destroy(liveHeart3.gameObject);
                KillPlayer(p);
                Invoke("RespawnPlayer", 1.5f);

                
            }
            else if (health <= 0 && lives == 2)
            {
                
                lives--;
                KillPlayer(p);
                Invoke("RespawnPlayer", 1.5f);
                Destroy(liveHeart2.gameObject);
  
            }
            else if (health <= 0 && lives == 1)
            {
                
                // Losing the last life destroys the plane without scheduling a respawn.
                lives--;
                Destroy(liveHeart1.gameObject);
                KillPlayer(p);
            }

            // Fuel must equal exactly zero here. With PlayerHealth's defaults of 100 fuel less 5
            // per tick, it reaches 0 on the 20th reduction.
            if (fuelLevel == 0)
            {
                if (lives == 3)
                {

                    lives--;
                    Destroy(liveHeart3.gameObject);
                    KillPlayer(p);
                    Invoke("RespawnPlayer", 1.5f);


                }
                else if (lives == 2)
                {

                    lives--;
                    KillPlayer(p);
                    Invoke("RespawnPlayer", 1.5f);
                    Destroy(liveHeart2.gameObject);

                }
                else if (lives == 1)
                {

                    lives--;
                    Destroy(liveHeart1.gameObject);
                    KillPlayer(p);
                }
            }
        }

  
    }


}
