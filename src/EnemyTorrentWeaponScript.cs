/*
 * Turret gun that spawns bulletPrefabEnemy at firePointEnemy's position and rotation once
 * Time.time is strictly past lastShot plus fireRate; lastShot starts at 0.
 */
using UnityEngine;

public class EnemyTorrentWeaponScript : MonoBehaviour
{

    public Transform firePointEnemy;
    public GameObject bulletPrefabEnemy;

    private float lastShot;
    public float fireRate = 0.5f;

    void Update()
    {
        Shoot();
    }

    void Shoot() {
        
        if (Time.time > fireRate + lastShot) {
            Instantiate(bulletPrefabEnemy, firePointEnemy.position, firePointEnemy.rotation);
            lastShot = Time.time;


        }
       

        
    }
}
