/*
 * Level exit: when the player plane collides with it, it shows the wellDone object and loads the
 * next scene by name three seconds later. Scene0_1 leads to Scene0_2 and so on up to Scene0_5,
 * which returns to Menu. In any other scene no load starts. Each coroutine waits three seconds and
 * then loads one scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LevelEndScript : MonoBehaviour
{
    public GameObject wellDone;

    private Scene currentScene;
    private string level1 = "Scene0_1";
    private string level2 = "Scene0_2";
    private string level3 = "Scene0_3";
    private string level4 = "Scene0_4";
    private string level5 = "Scene0_5";
    private string level6 = "Scene0_6";
    private string level7 = "Scene0_7";
    // Start is called before the first frame update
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
            wellDone.SetActive(true);

            // The active scene is read when the collision happens, and its name is compared with
            // the level fields in order.
            currentScene = SceneManager.GetActiveScene();
            //Level 1
            if (currentScene.name == level1)
            {
                StartCoroutine(LoadLevel2());

            }
            else if (currentScene.name == level2)
            {
                StartCoroutine(LoadLevel3());
            }
            else if (currentScene.name == level3)
            {
                StartCoroutine(LoadLevel4());
            }
            else if (currentScene.name == level4)
            {
                StartCoroutine(LoadLevel5());
            }
            else if (currentScene.name == level5)
            {
                StartCoroutine(LoadMenu());
            }
        }
    }
    /// <summary>
    /// These coroutines run over several frames without blocking. If this object is destroyed or
    /// deactivated during the wait, the load never happens.
    /// </summary>
    IEnumerator LoadLevel1()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level1);


    }

    IEnumerator LoadLevel2()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level2);


    }

    IEnumerator LoadLevel3()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level3);


    }
    IEnumerator LoadLevel4()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level4);
    }

    IEnumerator LoadLevel5()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level5);
    }

    IEnumerator LoadLevel6()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level6);
    }

    IEnumerator LoadLevel7()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(level7);
    }
    /// <summary>
    /// Returns to the scene named Menu, which is where Scene0_5 leads.
    /// </summary>
    IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Menu");
    }

}
