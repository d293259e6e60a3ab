/*
 * A shared scene loader reached through the static instance. It loads by build index or by name,
 * and can quit the application, which has no effect in the editor.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    public static SceneController instance = null;

    private void Awake()
    {
        singleton();
    }

    public void changeScene(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }

    public void changeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void quitGame()
    {
        Application.Quit();
    }

    // The singleton king
    private void singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
