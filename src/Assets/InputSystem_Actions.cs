/*
 * Holds the Player map's eight actions, each bound to one fixed control path; Enable and Disable
 * switch them all through All.
 */
using UnityEngine.InputSystem;

// What Unity generates from InputSystem_Actions.inputactions, in its plainest form: the Player map.
public class InputSystem_Actions
{
    public readonly PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        foreach (var action in Player.All) action.Enable();
    }

    public void Disable()
    {
        foreach (var action in Player.All) action.Disable();
    }

    public class PlayerActions
    {
        /// <summary>
        /// A host sends moves on this path; for example, &lt;Gamepad&gt;/leftStick 0 1.
        /// </summary>
        public readonly InputAction Move = new InputAction("Move", "<Gamepad>/leftStick");
        public readonly InputAction Look = new InputAction("Look", "<Pointer>/delta");
        public readonly InputAction LookScroll = new InputAction("LookScroll", "<Mouse>/scroll");
        public readonly InputAction LookRotation = new InputAction("LookRotation", "<Mouse>/rightButton");
        public readonly InputAction Jump = new InputAction("Jump", "<Keyboard>/space");
        public readonly InputAction Sprint = new InputAction("Sprint", "<Keyboard>/leftShift");
        public readonly InputAction Interact = new InputAction("Interact", "<Keyboard>/e");
        public readonly InputAction Pause = new InputAction("Pause", "<Keyboard>/escape");

        /// <summary>
        /// Builds a new array on each read, in declaration order.
        /// </summary>
        public InputAction[] All => new[] { Move, Look, LookScroll, LookRotation, Jump, Sprint, Interact, Pause };
    }
}
