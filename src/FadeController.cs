/*
 * While GlobalCode.died or nextLevel is set, fires the fade animator's "GameEnded" trigger every
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class FadeController : MonoBehaviour
{
    public bool isFinished;
    public Animator fadeAnim;

    // Update is called once per frame
    void Update()
    {
        if (GlobalCode.died == true || GlobalCode.nextLevel == true)
        {
            fadeOut();
        }
        
    }
    public void fadeOut()
    {
        fadeAnim.SetTrigger("GameEnded");
    }

    void loadLevel()
    {
        // nextLevel wins if both flags are set and loads the next build index; otherwise the
        // current scene reloads with died and EnemyController.destroyed cleared.
        if (GlobalCode.nextLevel == true)
        {
            GlobalCode.nextLevel = false;
            Scene current = SceneManager.GetActiveScene();
            SceneManager.LoadScene(current.buildIndex + 1);
        }
        else
        {
            GlobalCode.died = false;
            EnemyController.destroyed = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
