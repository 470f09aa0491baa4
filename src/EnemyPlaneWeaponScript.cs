/*
 * Enemy plane gun that spawns bulletPrefabEnemy at firePointEnemy whenever more than fireRate
 * seconds have passed since the last shot; the first shot comes after 0.5 seconds.
 */
using UnityEngine;

public class EnemyPlaneWeaponScript : MonoBehaviour
{

    public Transform firePointEnemy;
    public GameObject bulletPrefabEnemy;

    private float lastShot;
    public float fireRate = 0.5f;

    void Update()
    {
        Shoot();
    }

    void Shoot()
    {

        if (Time.time > fireRate + lastShot)
        {
            Instantiate(bulletPrefabEnemy, firePointEnemy.position, firePointEnemy.rotation);
            lastShot = Time.time;


        }



    }
}
