/*
 * Main menu buttons: Start begins the menu music, and the click handlers load build index 2, 1 or
 * 0 as a single scene that replaces the current one. ExitClick quits the application, which does
 * nothing in the Editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public AudioManager audioManager;

    private void Start()
    {
        audioManager.PlayMenuMusic();
    }

    public void StartClick()
    {
        SceneManager.LoadScene(2, LoadSceneMode.Single);
    }

    public void CreditsClick()
    {
        SceneManager.LoadScene(1, LoadSceneMode.Single);
    }

    public void ExitCreditsClick()
    {
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    public void ExitClick()
    {
        Application.Quit();
    }
}
