/*
 * Checks the player controls, jumping and the camera rig in scene 2 by driving input through Play
 * and reading back position, rotation, animator flags and playing sound sources. Each test loads
 * the scene first, holds input with Play.Press, advances time with Play.Frames, then asserts. A
 * press stays held until the same control is pressed again with zero values. Walk advances half a
 * second and returns distance and direction, so a walked distance of 2 means 4 units per second.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    // The distance and unit direction walked in the next half second.
    private static (float Distance, Vector3 Direction) Walk()
    {
        // Start is read before time advances, so only the movement within the half second counts.
        var start = Play.Player.position;
        Play.Frames(0.5f);
        var walked = Play.Player.position - start;
        // On zero movement, normalized gives a zero vector, so only Distance is read after the
        // stick is released.
        return (walked.magnitude, walked.normalized);
    }

    [Fact]
    public void MovementWalksAndRunsInTheIsometricDirectionOfTheStickAndStopsOnRelease()
    {
        Play.Load(2);
        Play.Press("<Gamepad>/leftStick", 0f, 1f);
        // Yaw is checked after 0.2 seconds of input, so the turn to 45 degrees must be nearly done
        // by then.
        Play.Frames(0.2f);
        Assert.Equal(45f, Play.Player.eulerAngles.y, 0.5f);
        var (distance, direction) = Walk();
        Assert.Equal(2f, distance, 0.1f);
        // Stick (0, 1) maps to the world diagonal (1, 0, 1), which matches the 45 degree yaw
        // checked above.
        Assert.Equal(new Vector3(1f, 0f, 1f).normalized, direction);
        Assert.True(Play.Flag(Scenes.Player, "Camminata"));
        Assert.Equal("walkSoundSource", Play.Playing("walkSoundSource"));

        Play.Press("<Keyboard>/leftShift");
        // Running covers 4 units in half a second, double the walking distance.
        Assert.Equal(4f, Walk().Distance, 0.2f);
        Assert.True(Play.Flag(Scenes.Player, "Corsa"));
        Assert.Equal("runSoundSource", Play.Playing("runSoundSource"));
        Assert.Null(Play.Playing("walkSoundSource"));
        // Releasing shift while the stick is still held stops the run sound.
        Play.Press("<Keyboard>/leftShift", 0f);
        Assert.Null(Play.Playing("runSoundSource"));

        Play.Press("<Gamepad>/leftStick", 0f, 0f);
        Assert.Equal(0f, Walk().Distance, 0.001f);
        Assert.False(Play.Flag(Scenes.Player, "Camminata") || Play.Flag(Scenes.Player, "Corsa"));
        Assert.Null(Play.Playing("walkSoundSource") ?? Play.Playing("runSoundSource"));
    }

    [Fact]
    public void MovementJumpsAndWaitsForTheCooldownBeforeJumpingAgain()
    {
        Play.Load(2);
        Play.Press("<Keyboard>/space");
        Play.Frames(0.1f);
        Assert.True(Play.Player.position.y > 0.3f);
        Assert.True(Play.Flag(Scenes.Player, "Jump"));

        // At most 100 steps of 0.02 seconds, so the wait for landing is capped at 2 seconds.
        for (var i = 0; i < 100 && Play.Player.position.y > 0f; i++) Play.Frames(0.02f);
        // Landing must leave y at exactly zero, not below the ground.
        Assert.Equal(0f, Play.Player.position.y);
        // Space stays held, yet y is still zero 0.1 seconds after landing: the cooldown blocks a
        // new jump.
        Play.Frames(0.1f);
        Assert.Equal(0f, Play.Player.position.y);
        Play.Frames(0.3f);
        // By 0.4 seconds after landing, the held key has started a second jump.
        Assert.True(Play.Player.position.y > 0f);
    }

    [Fact]
    public void ThirdPersonMovementWalksRelativeToTheCameraSprintsJumpsAndFalls()
    {
        Play.Load(2, nameof(ThirdPersonMovement));
        // With the camera yaw at 90 degrees, stick forward must map to world +X.
        Scenes.CameraRig.transform.rotation = Quaternion.Euler(30f, 90f, 0f);
        Play.Press("<Gamepad>/leftStick", 0f, 1f);
        var (distance, direction) = Walk();
        // This mode walks at 1.5 units per half second and sprints at double that.
        Assert.Equal(1.5f, distance, 0.1f);
        Assert.Equal(Vector3.right, direction);
        Assert.Equal(90f, Play.Player.eulerAngles.y, 0.5f);
        Assert.True(Play.Flag(Scenes.Player, "Camminata"));

        Play.Press("<Keyboard>/leftShift");
        Assert.Equal(3f, Walk().Distance, 0.1f);
        Assert.True(Play.Flag(Scenes.Player, "Corsa"));
        Assert.Null(Play.Playing("walkSoundSource"));
        Play.Press("<Keyboard>/leftShift", 0f);
        Assert.Null(Play.Playing("runSoundSource"));

        // Sprint held while standing: no run, and no sound.
        Play.Press("<Keyboard>/leftShift");
        Play.Press("<Gamepad>/leftStick", 0f, 0f);
        Assert.Equal(0f, Walk().Distance, 0.001f);
        Assert.False(Play.Flag(Scenes.Player, "Camminata") || Play.Flag(Scenes.Player, "Corsa"));
        Assert.Null(Play.Playing("runSoundSource"));
        Play.Press("<Keyboard>/leftShift", 0f);

        Play.Press("<Keyboard>/space");
        // Space is released right away, so this is a single tap.
        Play.Press("<Keyboard>/space", 0f);
        Play.Frames(0.2f);
        Assert.True(Play.Player.position.y > 1f);
        Assert.True(Play.Flag(Scenes.Player, "Jump"));
        Play.Frames(2f);
        Assert.Equal(0f, Play.Player.position.y);
        Assert.False(Play.Flag(Scenes.Player, "Jump"));
    }

    [Fact]
    public void PlayerMovementWalksRelativeToThePlayerJumpsAndChecksTheGround()
    {
        Play.Load(2, nameof(PlayerMovement));
        var movement = Scenes.Player.GetComponent<PlayerMovement>();
        // Yaw 90 makes the player's forward the world +X axis.
        Play.Player.rotation = Quaternion.Euler(0f, 90f, 0f);
        Play.Frames(0.1f);
        Assert.True(movement.Grounded);

        // Forward walks straight ahead, where the player faces.
        Play.Press("<Gamepad>/leftStick", 0f, 1f);
        // A full second passes before Walk measures, so the checked distance comes after that
        // second of holding forward.
        Play.Frames(1f);
        var (distance, direction) = Walk();
        Assert.Equal(1f, distance, 0.1f);
        Assert.Equal(Vector3.right, direction);
        Play.Press("<Gamepad>/leftStick", 0f, 0f);

        Play.Press("<Keyboard>/space");
        Play.Press("<Keyboard>/space", 0f);
        Play.Frames(0.3f);
        Assert.True(Play.Player.position.y > 0.5f);
        // Grounded must turn false while airborne, not only true on the ground.
        Assert.False(movement.Grounded);
        Play.Frames(1f);
        Assert.Equal(0f, Play.Player.position.y);
        Assert.True(movement.Grounded);
    }

    [Fact]
    public void CameraFollowsThePlayerTurnsWithRightMouseAndZoomsWithinItsLimits()
    {
        Play.Load(2);
        var rig = Scenes.CameraRig.transform;
        var camera = Scenes.CameraRig.GetComponent<Camera>();
        // After moving to (2, 3), the rig is expected at exactly (-5, 6, 10).
        Play.MoveTo(2f, 3f);
        Assert.Equal(new Vector3(-5f, 6f, 10f), rig.position);

        // Pointer delta without the right button must leave the yaw at 45 degrees.
        Play.Press("<Pointer>/delta", 10f, 0f);
        Play.Frames(0.5f);
        Assert.Equal(45f, rig.eulerAngles.y, 0.01f);
        Play.Press("<Mouse>/rightButton");
        Play.Frames(0.5f);
        // Holding the right button turns the yaw about 25 degrees in half a second.
        Assert.Equal(70f, rig.eulerAngles.y, 1f);

        Play.Press("<Mouse>/scroll", 0f, -1f);
        // Five seconds of scrolling down push the orthographic size to its upper limit of 12.
        Play.Frames(5f);
        Assert.InRange(camera.orthographicSize, 11.9f, 12f);
        Play.Press("<Mouse>/scroll", 0f, 1f);
        Play.Frames(5f);
        // Scrolling up clamps the size at the lower limit of 5.
        Assert.InRange(camera.orthographicSize, 5f, 5.1f);
    }
}
