using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CraftingTests
{
    /// <summary>
    /// Building the pod at (4, 2.5) is what lets the steps' resources be offered at all.
    /// </summary>
    private static void BuildPod()
    {
        Play.MoveTo(4f, 2.5f);
        Play.Interact();
    }

    [Fact]
    public void AtThePodInteractBuildsIt()
    {
        Play.Restart();
        Play.MoveTo(4f, 2.5f);
        Assert.True(Scenes.UI.Interact.activeSelf);
        Play.Interact();
        Assert.True(Scenes.Game.PodCreated);
        Assert.True(Play.Flag(Scenes.Pod, "Pod"));
        Assert.Equal("PodCreation", Play.Playing("soundEffectSource"));
        Assert.False(Scenes.UI.Interact.activeSelf);
    }

    [Fact]
    public void EachResourceInTurnIsCollectedAndDeliveredAndTheThirdEndsTheGame()
    {
        Play.Restart();
        BuildPod();
        // Each row gives where the resource lies, the sound its pickup plays, the resource
        // expected after delivery at the table at (6, 0), and the panel that must then show. The
        // last delivery leaves the resource at Pianta and shows the completion panel instead.
        var steps = new (float X, float Z, string Sound, ResourceTypes Next, GameObject Instructions)[]
        {
            (4f, -4f, "CraftingStone", ResourceTypes.Acqua, Scenes.UI.InstruzioniStep2),
            (0f, -6f, "CraftingWater", ResourceTypes.Pianta, Scenes.UI.InstruzioniStep3),
            (-4f, -4f, "CraftingWood", ResourceTypes.Pianta, Scenes.UI.GameCompletePanel),
        };
        foreach (var (x, z, sound, next, instructions) in steps)
        {
            Play.MoveTo(x, z);
            Assert.True(Scenes.UI.Interact.activeSelf);
            Play.Interact();
            Assert.Equal(sound, Play.Playing("soundEffectSource"));
            Play.MoveTo(6f, 0f);
            Play.Interact();
            Assert.Equal(next, Scenes.Game.CurrentResourceToCollect);
            Assert.True(instructions.activeSelf);
            // Just over 20 seconds pass before the next step is tried.
            Play.Frames(20.1f);
        }
        // Completing the game leaves time stopped.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void OnlyTheCurrentStepsResourceIsOfferedAndOnlyOnceCollectedAndAtTheTableIsItDelivered()
    {
        // Load starts before the pod exists, so the stone at (4, -4) is not offered yet.
        Play.Load(2);
        Play.MoveTo(4f, -4f);
        Assert.False(Scenes.UI.Interact.activeSelf);
        BuildPod();
        Play.MoveTo(4f, -4f);
        Play.MoveTo(0f, -6f);
        Assert.False(Scenes.UI.Interact.activeSelf);

        Play.MoveTo(6f, 0f);
        Play.Interact();
        // A delivery of a resource other than the current one is raised directly, and the step
        // must not move.
        Scenes.Game.OnDeliveringResource.RaiseEvent(ResourceTypes.Acqua);
        Assert.Equal(ResourceTypes.Roccia, Scenes.Game.CurrentResourceToCollect);
        Assert.False(Scenes.UI.InstruzioniStep2.activeSelf);

        // Collected, then pressed away from the table: nothing; held at the table: delivered once.
        Play.MoveTo(4f, -4f);
        Play.Interact();
        Play.MoveTo(6f, 0f);
        Play.MoveTo(0f, 0f);
        Assert.False(Scenes.UI.Interact.activeSelf);
        Play.Interact();
        Assert.Equal(ResourceTypes.Roccia, Scenes.Game.CurrentResourceToCollect);
        var deliveries = 0;
        UnityAction<ResourceTypes> count = resource => deliveries++;
        Scenes.Game.OnDeliveringResource.OnEventRaised += count;
        Play.MoveTo(6f, 0f);
        // E is held across several frames at the table, and it must count as a single delivery.
        Play.Press("<Keyboard>/e");
        Play.Frames(0.1f);
        Play.Press("<Keyboard>/e", 0f);
        Scenes.Game.OnDeliveringResource.OnEventRaised -= count;
        Assert.Equal(1, deliveries);
        Assert.Equal(ResourceTypes.Acqua, Scenes.Game.CurrentResourceToCollect);
    }
}
