/*
 * Menu button handlers: play sets GlobalCode.nextLevel, which FadeController reacts to; quit exits
 * the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{

    public GameObject fade;

    public void playGame()
    {
        GlobalCode.nextLevel = true;
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
