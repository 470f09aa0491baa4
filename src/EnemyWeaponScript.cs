/*
 * Enemy gun that fires one bulletPrefabEnemy at firePointEnemy every time more than fireRate
 * seconds have passed since its previous shot, starting at 0.5 seconds.
 */
using UnityEngine;

public class EnemyWeaponScript : MonoBehaviour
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
