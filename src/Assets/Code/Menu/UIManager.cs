/*
 * Shows in-game panels and handles pausing. The three instruction panels share one reading flag: a
 * shown panel starts a 20-second coroutine that hides it and clears the flag, and any Show call
 * made meanwhile is dropped. GameManager's step-complete calls lead to the next instruction panel
 * or to the completion panel. Update polls the pause input. Pausing frees the cursor and stops
 * time, and ResumeClick undoes both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public PlayerInputEvents _inputActions;

    public GameObject Interact;
    public GameObject InstruzioniStep1;
    public GameObject InstruzioniStep2;
    public GameObject InstruzioniStep3;
    public GameObject GameCompletePanel;
    public GameObject GameOverPanel;
    public GameObject PausePanel;

    private bool reading = false;

    public bool gameIsPause = false;

    private void Update()
    {
        TryPauseGame();
    }

    public void ShowIstruzioniStep1()
    {
        // Requests are dropped rather than queued: FirstStepComplete within 20 s of step 1's panel
        // shows nothing for step 2.
        if (reading) return;
        InstruzioniStep1.SetActive(true);
        StartCoroutine(WaitToRead(InstruzioniStep1));
    }

    public void ShowIstruzioniStep2()
    {
        if (reading) return;
        InstruzioniStep2.SetActive(true);
        StartCoroutine(WaitToRead(InstruzioniStep2));
    }

    public void ShowIstruzioniStep3()
    {
        if (reading) return;
        InstruzioniStep3.SetActive(true);
        StartCoroutine(WaitToRead(InstruzioniStep3));
    }

    public void FirstStepComplete()
    {
        ShowIstruzioniStep2();
    }

    public void SecondStepComplete()
    {
        ShowIstruzioniStep3();
    }

    public void ThirdStepComplete()
    {
        GameCompletePanel.SetActive(true);
    }

    public void SetVisibleGameOverPanel()
    {
        GameOverPanel.SetActive(true);
    }

    private IEnumerator WaitToRead(GameObject obj)
    {
        reading = true;
        // This counts scaled time, so the countdown halts while the game is paused.
        yield return new WaitForSeconds(20);
        obj.SetActive(false);
        reading = false;
    }

    public void ReturnToMenu()
    {
        // timeScale carries over scene loads, so it is reset before leaving a paused or completed
        // game.
        Time.timeScale = 1;
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    public void CreditsClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1, LoadSceneMode.Single);
    }

    private void TryPauseGame()
    {
        // The gameIsPause check keeps a held button from pausing again. The pause button never
        // unpauses; only ResumeClick does.
        if (_inputActions.isPauseButtonPressed && !gameIsPause)
        {
            gameIsPause = true;
            UnlockCursor();
            Time.timeScale = 0;
            PausePanel.SetActive(true);
        }
    }

    public void ExitClick()
    {
        Application.Quit();
    }

    public void ResumeClick()
    {
        Debug.Log("RESUME");
        PausePanel.SetActive(false);
        gameIsPause = false;
        Time.timeScale = 1;
        LockCursor();
    }

    public void LockCursor()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void UnlockCursor()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }
}
