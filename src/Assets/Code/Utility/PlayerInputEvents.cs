/*
 * Turns the generated InputSystem_Actions callbacks into public fields that other scripts poll
 * each frame. Awake builds the action wrapper. OnEnable enables it and subscribes a performed and
 * a canceled handler for each action, and OnDisable disables it and removes the same handlers.
 * Performed handlers store the read value and canceled handlers reset the field to zero or false,
 * so a button field stays true for as long as the button is held. Focus changes reapply the cursor
 * lock from cursorLocked.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInputEvents : MonoBehaviour
{
    public bool isSprintPressed;
    public bool isPauseButtonPressed;

    public bool isInteractPressed;

    public bool crouch;

    //Movement
    public Vector2 moveVector = Vector2.zero;
    public Vector2 lookVector = Vector2.zero;
    public Vector2 scrollVector = Vector2.zero;
    public bool isJumpPressed;
    public bool isRightMouseClicked;

    /// <summary>
    /// True gives CursorLockMode.Locked on focus changes; false gives None.
    /// </summary>
    public bool cursorLocked = true;

    private InputSystem_Actions _playerInputSystem;

    private void Awake()
    {
        // Awake runs before OnEnable, so the wrapper exists when OnEnable subscribes.
        _playerInputSystem = new InputSystem_Actions();
    }

    private void OnEnable()
    {
        _playerInputSystem.Enable();
        _playerInputSystem.Player.Move.performed += OnMovementPerformed;
        _playerInputSystem.Player.Move.canceled += OnMovementCanceled;

        _playerInputSystem.Player.Sprint.performed += OnSprintPerformed;
        _playerInputSystem.Player.Sprint.canceled += OnSprintCanceled;

        _playerInputSystem.Player.Jump.performed += OnJumpPerformed;
        _playerInputSystem.Player.Jump.canceled += OnJumpCanceled;

        _playerInputSystem.Player.Interact.performed += OnInteractPerformed;
        _playerInputSystem.Player.Interact.canceled += OnInteractCanceled;

        _playerInputSystem.Player.LookScroll.performed += OnScrollPerformed;
        _playerInputSystem.Player.LookScroll.canceled += OnScrollCanceled;

        _playerInputSystem.Player.LookRotation.performed += OnRightMouseClickPerformed;
        _playerInputSystem.Player.LookRotation.canceled += OnRightMouseClickCanceled;

        _playerInputSystem.Player.Look.performed += OnLookPerformed;
        _playerInputSystem.Player.Look.canceled += OnLookCanceled;

        _playerInputSystem.Player.Pause.performed += OnPausePerformed;
        _playerInputSystem.Player.Pause.canceled += OnPauseCanceled;
    }

    private void OnDisable()
    {
        // Removing the handlers here pairs with OnEnable, so disabling and re-enabling does not
        // subscribe them twice.
        _playerInputSystem.Disable();
        _playerInputSystem.Player.Move.performed -= OnMovementPerformed;
        _playerInputSystem.Player.Move.canceled -= OnMovementCanceled;

        _playerInputSystem.Player.Sprint.performed -= OnSprintPerformed;
        _playerInputSystem.Player.Sprint.canceled -= OnSprintCanceled;

        _playerInputSystem.Player.Jump.performed -= OnJumpPerformed;
        _playerInputSystem.Player.Jump.canceled -= OnJumpCanceled;

        _playerInputSystem.Player.Pause.performed -= OnPausePerformed;
        _playerInputSystem.Player.Pause.canceled -= OnPauseCanceled;

        _playerInputSystem.Player.Interact.performed -= OnInteractPerformed;
        _playerInputSystem.Player.Interact.canceled -= OnInteractCanceled;

        _playerInputSystem.Player.LookScroll.performed -= OnScrollPerformed;
        _playerInputSystem.Player.LookScroll.canceled -= OnScrollCanceled;

        _playerInputSystem.Player.LookRotation.performed -= OnRightMouseClickPerformed;
        _playerInputSystem.Player.LookRotation.canceled -= OnRightMouseClickCanceled;

        _playerInputSystem.Player.Look.performed -= OnLookPerformed;
        _playerInputSystem.Player.Look.canceled -= OnLookCanceled;
    }

    #region MovementNew

    private void OnMovementPerformed(InputAction.CallbackContext value)
    {
        // Value actions fire performed on each change, so this holds the latest direction until
        // the action is canceled.
        moveVector = value.ReadValue<Vector2>();
    }

    private void OnMovementCanceled(InputAction.CallbackContext value)
    {
        moveVector = Vector2.zero;
    }

    private void OnSprintPerformed(InputAction.CallbackContext value)
    {
        // Button values above 0 count as pressed; canceled on release clears the flag.
        isSprintPressed = value.ReadValue<float>() > 0f;
    }

    private void OnSprintCanceled(InputAction.CallbackContext value)
    {
        isSprintPressed = false;
    }

    private void OnRightMouseClickPerformed(InputAction.CallbackContext value)
    {
        // Read by CameraRotation, which rotates only while this is true.
        isRightMouseClicked = value.ReadValue<float>() > 0f;
    }

    private void OnRightMouseClickCanceled(InputAction.CallbackContext value)
    {
        isRightMouseClicked = false;
    }


    private void OnJumpPerformed(InputAction.CallbackContext value)
    {
        // Stays true while held, so Movement.Jump sees it every frame and jumps again once its
        // cooldown allows.
        isJumpPressed = value.ReadValue<float>() > 0f;
    }

    private void OnJumpCanceled(InputAction.CallbackContext value)
    {
        isJumpPressed = false;
    }

    private void OnPausePerformed(InputAction.CallbackContext value)
    {
        // Stays true while held; UIManager checks gameIsPause so that a long press pauses only
        // once.
        isPauseButtonPressed = value.ReadValue<float>() > 0f;
    }

    private void OnPauseCanceled(InputAction.CallbackContext value)
    {
        isPauseButtonPressed = false;
    }

    private void OnInteractPerformed(InputAction.CallbackContext value)
    {
        isInteractPressed = value.ReadValue<float>() > 0f;
    }

    private void OnInteractCanceled(InputAction.CallbackContext value)
    {
        isInteractPressed = false;
    }

    private void OnScrollPerformed(InputAction.CallbackContext value)
    {
        // Reset on cancel so that CameraZoom stops shifting its target when scrolling ends.
        scrollVector = value.ReadValue<Vector2>();
    }


    private void OnScrollCanceled(InputAction.CallbackContext value)
    {
        scrollVector = Vector2.zero;
    }

    private void OnLookPerformed(InputAction.CallbackContext value)
    {
        // CameraRotation reads only the x component, as the yaw input.
        lookVector = value.ReadValue<Vector2>();
    }


    private void OnLookCanceled(InputAction.CallbackContext value)
    {
        lookVector = Vector2.zero;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Runs both on gaining and on losing focus, and applies the same state either time.
        SetCursorState(cursorLocked);
    }

    private void SetCursorState(bool newState)
    {
        // Unlocking uses None, not the Confined mode that UIManager uses.
        Cursor.lockState = newState ? CursorLockMode.Locked : CursorLockMode.None;
    }
    #endregion
}
