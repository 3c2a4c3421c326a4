using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class HealthTests
{
    [Fact]
    public void HealthDrainsASecondOutsideHealsInTheSafeZoneAndStaysWhilePaused()
    {
        Play.Load(2);
        var health = Play.Health;
        var start = health.CurrentHealth;
        // Health ticks once a real second, so this waits in real time. Each tick outside takes 1.
        Assert.True(Play.Until(() => health.CurrentHealth != start));
        Assert.Equal(start - 1f, health.CurrentHealth);

        Play.MoveTo(-6f, 0f);
        health.CurrentHealth = 50f;
        Assert.True(Play.Until(() => health.CurrentHealth != 50f));
        // In the safe zone at (-6, 0) a tick heals 15, so 50 becomes 65.
        Assert.Equal(65f, health.CurrentHealth);

        Play.MoveTo(0f, 0f);
        Play.Press("<Keyboard>/escape");
        var paused = health.CurrentHealth;
        // Escape pauses the game: 1.5 real seconds pass with no tick.
        Assert.False(Play.Until(() => health.CurrentHealth != paused, 1.5f));
    }

    [Fact]
    public void HealingStopsAt100AndHealsNothingAt0()
    {
        Play.Load(2);
        var health = Play.Health;
        Play.MoveTo(-6f, 0f);
        health.CurrentHealth = 95f;
        Assert.True(Play.Until(() => health.CurrentHealth != 95f));
        // Healing is capped: 95 + 15 gives 100, not 110.
        Assert.Equal(100f, health.CurrentHealth);

        health.CurrentHealth = 0f;
        // At 0 the safe zone heals nothing. The check only proves no change within 1.5 seconds.
        Assert.False(Play.Until(() => health.CurrentHealth != 0f, 1.5f));
    }

    [Fact]
    public void HealthBarShowsALineForEachQuarterLeft()
    {
        Play.Load(2);
        var cases = new (float Health, string Lines)[]
        {
            (100f, "Linea1,Linea2,Linea3,Linea4"), (60f, "Linea2,Linea3,Linea4"), (40f, "Linea3,Linea4"), (10f, "Linea4"), (0f, ""),
        };
        foreach (var (health, lines) in cases)
        {
            Play.Health.CurrentHealth = health;
            // Time is played so the bar can update before it is read.
            Play.Frames(0.02f);
            Assert.Equal(lines, string.Join(",", Scenes.Panels.Where(p => p.name.StartsWith("Linea") && p.activeSelf).Select(p => p.name)));
        }
    }

    [Fact]
    public void EnergySphereHeals15UpTo100WithItsSoundAndComesBackAfterRespawnTime()
    {
        Play.Load(2);
        var sphere = Scenes.Placed.Single(o => o.name == "EnergySphere");
        Play.Health.CurrentHealth = 50f;
        Play.MoveTo(-4f, 4f);
        Assert.Equal(65f, Play.Health.CurrentHealth);
        Assert.Equal("SpherePickedup", Play.Playing("soundEffectSource"));
        Assert.False(sphere.GetComponent<MeshRenderer>().enabled);

        Play.MoveTo(0f, 0f);
        // The sphere is still hidden after 6.5 seconds and back by 7.1 seconds, so its respawn
        // falls in between.
        Play.Frames(6.5f);
        Assert.False(sphere.GetComponent<SphereCollider>().enabled);
        Play.Frames(0.6f);
        Assert.True(sphere.GetComponent<MeshRenderer>().enabled);

        Play.Health.CurrentHealth = 95f;
        Play.MoveTo(-4f, 4f);
        Assert.Equal(100f, Play.Health.CurrentHealth);
    }

    [Fact]
    public void InfectedWaterDrainsHealthAndDeathStopsThePlayerAndShowsGameOverAfter5Seconds()
    {
        Play.Load(2);
        Play.MoveTo(0f, 6f);
        // Standing in the infected water at (0, 6) drains all health within 2.2 seconds.
        Play.Frames(2.2f);
        Assert.Equal(0f, Play.Health.CurrentHealth);
        var gameThread = Environment.CurrentManagedThreadId;
        var diedOffThread = false;
        // Records whether the death event is ever raised on another thread than the game's.
        UnityAction died = () => diedOffThread |= Environment.CurrentManagedThreadId != gameThread;
        Scenes.Game.OnPlayerDeath.OnEventRaised += died;
        Assert.True(Play.Until(() => Play.Flag(Scenes.Player, "Morto")));
        Scenes.Game.OnPlayerDeath.OnEventRaised -= died;
        Assert.False(diedOffThread);

        var dead = Play.Player.position;
        // The stick is pushed after death. The position must not change.
        Play.Press("<Gamepad>/leftStick", 0f, 1f);
        Play.Frames(4.5f);
        Assert.Equal(dead, Play.Player.position);
        Assert.False(Scenes.UI.GameOverPanel.activeSelf);
        // Game over shows between 4.5 and 5.1 seconds after death, with the cursor freed and
        // confined.
        Play.Frames(0.6f);
        Assert.True(Scenes.UI.GameOverPanel.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }
}
