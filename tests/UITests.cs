/*
 * Checks the UI in scene 2: pausing with escape, resuming, timed instruction panels, and the exit,
 * credits and menu buttons. Each test loads the scene and asserts on panels, timeScale, the cursor
 * and the loaded scene index.
 */
using UnityEngine;
using Xunit;

public class UITests
{
    [Fact]
    public void PauseStopsTheGameAndFreesTheCursorAndResumeUndoesIt()
    {
        Play.Load(2);
        Play.Press("<Keyboard>/escape");
        // Escape is pressed and released, so a single tap toggles the pause.
        Play.Press("<Keyboard>/escape", 0f);
        Assert.True(Scenes.UI.PausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Play.Press("<Gamepad>/leftStick", 0f, 1f);
        Play.Frames(0.5f);
        // With timeScale at zero, held stick input must not move the player.
        Assert.Equal(Vector3.zero, Play.Player.position);

        Scenes.UI.ResumeClick();
        Play.Frames(0.5f);
        Assert.False(Scenes.UI.PausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.NotEqual(Vector3.zero, Play.Player.position);
    }

    [Fact]
    public void InstructionsShowFor20SecondsOneAtATimeAndTheMenuButtonsWork()
    {
        Play.Load(2);
        Scenes.UI.ShowIstruzioniStep1();
        // Step 2 is requested while step 1 shows, and must stay hidden.
        Scenes.UI.ShowIstruzioniStep2();
        Assert.True(Scenes.UI.InstruzioniStep1.activeSelf);
        Assert.False(Scenes.UI.InstruzioniStep2.activeSelf);
        Play.Frames(19.9f);
        Assert.True(Scenes.UI.InstruzioniStep1.activeSelf);
        Play.Frames(0.2f);
        // Step 1 hides between 19.9 and 20.1 seconds.
        Assert.False(Scenes.UI.InstruzioniStep1.activeSelf);
        Scenes.UI.ShowIstruzioniStep3();
        Assert.True(Scenes.UI.InstruzioniStep3.activeSelf);

        Assert.True(Play.Quits(Scenes.UI.ExitClick));
        Play.Press("<Keyboard>/escape");
        Play.Press("<Keyboard>/escape", 0f);
        Scenes.UI.CreditsClick();
        Play.Frames(0.04f);
        // Credits from the paused state loads scene 1 and timeScale must be back to 1.
        Assert.Equal(1, Play.Scene);
        Assert.Equal(1f, Time.timeScale);
        Play.Load(2);
        Play.Press("<Keyboard>/escape");
        Play.Press("<Keyboard>/escape", 0f);
        Scenes.UI.ReturnToMenu();
        Play.Frames(0.04f);
        Assert.Equal(0, Play.Scene);
        Assert.Equal(1f, Time.timeScale);
    }
}
