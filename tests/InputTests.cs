using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class InputTests
{
    [Fact]
    public void EachBindingSetsItsFieldWhileHeldAndClearsItOnRelease()
    {
        var input = new GameObject("Player").AddComponent<PlayerInputEvents>();
        var buttons = new (string Path, System.Func<bool> Held)[]
        {
            ("<Keyboard>/e", () => input.isInteractPressed),
            ("<Keyboard>/space", () => input.isJumpPressed),
            ("<Keyboard>/leftShift", () => input.isSprintPressed),
            ("<Keyboard>/escape", () => input.isPauseButtonPressed),
            ("<Mouse>/rightButton", () => input.isRightMouseClicked),
        };
        foreach (var (path, held) in buttons)
        {
            // A button counts as pressed when sent (1, 0) and as released when sent zero. Each
            // field must follow both.
            InputSystem.Send(path, new Vector2(1, 0));
            Assert.True(held(), path);
            InputSystem.Send(path, Vector2.zero);
            Assert.False(held(), path);
        }

        var sticks = new (string Path, System.Func<Vector2> Value)[]
        {
            ("<Gamepad>/leftStick", () => input.moveVector),
            ("<Pointer>/delta", () => input.lookVector),
            ("<Mouse>/scroll", () => input.scrollVector),
        };
        foreach (var (path, value) in sticks)
        {
            InputSystem.Send(path, new Vector2(0.5f, -1));
            Assert.Equal(new Vector2(0.5f, -1), value());
            InputSystem.Send(path, Vector2.zero);
            Assert.Equal(Vector2.zero, value());
        }

        // Once the object is inactive, input no longer reaches it, and the field stays false.
        input.gameObject.SetActive(false);
        InputSystem.Send("<Keyboard>/e", new Vector2(1, 0));
        Assert.False(input.isInteractPressed);
    }
}
