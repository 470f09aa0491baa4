/*
 * Holds the player plane's health and fuel and redraws them on the scene's HealthBar and EnergyBar
 * objects each frame, while fuel drains on a timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    public GameObject bar;
    public GameObject fuelBar;
    public float health = 100f;

    public int lives = 3;
    public float fuel = 100f;
    public float startReduceFuel = 1f;
    public float repeatRate = 1f;
    public float fuelAmtReduced = 5f;

    private AudioSource audio;
    
    // Start is called before the first frame update
    void Start()
    {
        // ReduceFuel first runs after startReduceFuel seconds and then every repeatRate seconds,
        // taking fuelAmtReduced each time.
        InvokeRepeating("ReduceFuel", startReduceFuel, repeatRate);
        audio = GetComponent<AudioSource>();
    }

    void ReduceFuel(){
        fuel -= fuelAmtReduced;
    }
    
    // Update is called once per frame
    void Update()
    {

    
        bar = GameObject.Find("HealthBar");
        HealthBar h = bar.GetComponent<HealthBar>();
        h.SetSize(health / 100);
        
        // Below 30 health the bar turns red. The sound plays only on frames where health is
        // exactly 0.
        if (health / 100 < 0.3f)
        {
            h.SetColor(Color.red);
            if (health == 0) {
                audio.Play();
            }

        }

        fuelBar = GameObject.Find("EnergyBar");
        h = fuelBar.GetComponent<HealthBar>();
        h.SetSize(fuel / 100);
        
    }

    
}
