using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuMusicPlaysAndTheButtonsLoadTheirScenesOrQuit()
    {
        Play.Load(0);
        // Playing gives the source's own name when it plays with no clip. Scenes 0, 1 and 2 are
        // the menu, credits and game.
        Assert.Equal("menuSource", Play.Playing("menuSource"));

        Scenes.Menu.CreditsClick();
        Play.Frames(0.04f);
        Assert.Equal(1, Play.Scene);
        Scenes.Menu.ExitCreditsClick();
        Play.Frames(0.04f);
        Assert.Equal(0, Play.Scene);
        Assert.True(Play.Quits(Scenes.Menu.ExitClick));

        Scenes.Menu.StartClick();
        Play.Frames(0.04f);
        Assert.Equal(2, Play.Scene);
        Assert.NotNull(Scenes.Player);
    }
}
