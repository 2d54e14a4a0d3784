/*
 * Restart button handlers: Replay restores the static speeds, distance and health to their
 * starting values, hides this object, unpauses time and reloads the Jeux scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rejouer : MonoBehaviour
{
    public void Replay(){
        ScrollBackground.speed = 2;
        ScrollBackground.speedstars = 3;
        Distance.count = 0;
        BarreVie.Health = 3;
        gameObject.SetActive(false);
        // This is needed because BarreVie sets timeScale to 0 at game over, and that value
        // survives the scene reload.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Jeux");
    }

    public void QuitGame(){
        Debug.Log("QUIT !");
        Application.Quit();
    }
}
