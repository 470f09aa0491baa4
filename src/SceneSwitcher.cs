/*
 * Public methods that load scenes by name or quit the application; GotoMissionScene and LoadLevel1
 * both open Scene0_1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneSwitcher : MonoBehaviour
{
    
    public void GotoMenuScene()
    {
        SceneManager.LoadScene("Menu");
    }

    public void GotoMissionScene()
    {
        SceneManager.LoadScene("Scene0_1");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void LoadLevel1()
    {
        SceneManager.LoadScene("Scene0_1");
    }




}
