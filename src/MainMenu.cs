/*
 * Menu button handlers: PlayGame loads the scene that follows the current one in build order, and
 * QuitGame closes the application, which does nothing in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame(){
        Debug.Log("QUIT !");
        Application.Quit();
    }
}
