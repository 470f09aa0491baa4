/*
 * Player gun that fires bulletPrefab or bulletBombPrefab from firePoint, triggered by the btnShoot
 * and btnBomb UI buttons or by the Fire1 and Fire2 inputs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{

    public Transform firePoint;
    public GameObject bulletPrefab;

    public GameObject bulletBombPrefab;

    public float TimeLeft = 1.0f;


    private string buttonName;
    private Button button1;
    private Button button2;
    

    private void Start()
    {

        
            button1 = GameObject.Find("btnShoot").GetComponent<Button>();
            // A dead plane's listener must not stay behind on the button.
            button1.onClick.RemoveAllListeners();
            // The button is found by name in the scene, so each newly spawned plane takes it over.
            button1.onClick.AddListener(() => //() - since no arguments
           {
               Shoot();
           });

        

        button2 = GameObject.Find("btnBomb").GetComponent<Button>();
        button2.onClick.RemoveAllListeners();
        button2.onClick.AddListener(() => //() - since no arguments
       {
           ShootBomb();
       });
    }
    // Update is called once per frame
    void Update()
    {
        
        TimeLeft -= Time.deltaTime;
        // Because of the else if, when Fire1 and Fire2 go down in the same frame only the bullet
        // fires.
        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }
        else if (Input.GetButtonDown("Fire2"))
        {
            ShootBomb();
        }
    }

    public void Shoot()
    {

        // There is no rate limit here: each press spawns one prefab at firePoint's position and
        // rotation.
        Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);

        
    }

    public void ShootBomb()
    {
        Instantiate(bulletBombPrefab, firePoint.position, firePoint.rotation);
    }


}
