/*
 * Player controller. Update reads the PlayerInputEvents on the same object, drives walk or run
 * animation and footstep audio, turns toward the input, and handles jumping and a ground raycast.
 * FixedUpdate moves the Rigidbody forward. When OnPlayerDeath fires, the next Update plays the
 * death animation and raises OnGameOver once, and input and movement stop.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public VoidEventChannelSO OnPlayerDeath;
    public VoidEventChannelSO OnGameOver;

    private PlayerInputEvents _inputActions;

    [SerializeField] private float _jumpForce = 300f;
    [SerializeField] private float _speed = 4f;
    [SerializeField] private float _jumpSpeed = 3f;
    [SerializeField] private float _turnSpeed = 360f;
    [SerializeField] private float _sprintSpeed = 8f;

    [SerializeField] private Rigidbody _rb;

    private Vector3 _input = Vector3.zero;

    public PlayerAnimation Animation;
    public AudioManager audioManager;

    private bool _isNotJumping = true;

    [SerializeField] private float jumpTimeout = 0.25f;

    private bool _isPlayerDead;
    private bool _deathAnimDone;

    private float _jumpTimeoutDelta;

    public bool IsGrounded;

    void Start()
    {
        // Requires a PlayerInputEvents component on this GameObject.
        _inputActions = GetComponent<PlayerInputEvents>();
        OnPlayerDeath.OnEventRaised += DisableMovementAfterDeath;
    }

    void OnDestroy()
    {
        OnPlayerDeath.OnEventRaised -= DisableMovementAfterDeath;
    }

    private void Update()
    {
        if (_isPlayerDead)
        {
            // This flag makes Die and OnGameOver run once, even if death is raised again.
            if (!_deathAnimDone)
            {
                Animation.Die();
                _deathAnimDone = true;
                OnGameOver.RaiseEvent();
            }
        }
        else
        {
            GatherInput();
            Look();
            Jump();
            IsGroundedmethod();
        }
    }

    private void FixedUpdate()
    {
        if (_isPlayerDead)
        {
            return;
        }
        Move();
    }

    void IsGroundedmethod()
    {
        // True when a collider lies within 0.5 units straight below the pivot.
        IsGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hitInfoTile, 0.5f);
    }

    void GatherInput()
    {
        _input = new Vector3(_inputActions.moveVector.x, 0, _inputActions.moveVector.y);


        if (_inputActions.moveVector.x != 0 || _inputActions.moveVector.y != 0)
        {
            // Sprint wins over walk. Each branch stops the other gait's sound, so only one
            // footstep source plays.
            if (_inputActions.isSprintPressed)
            {
                Animation.Run();
                audioManager.StopWalkEffect();
                audioManager.PlayRunEffect();
            }
            else
            {
                Animation.StopRun();
                Animation.Walk();
                audioManager.StopRunEffect();
                audioManager.PlayWalkEffect();
            }
        }
        else
        {
            Animation.StopWalk();
            Animation.StopRun();
            audioManager.StopRunEffect();
            audioManager.StopWalkEffect();
        }
    }

    void Look()
    {
        if (_input != Vector3.zero)
        {
            // A 45° turn about Y: input (0,0,1) becomes about (0.71,0,0.71).
            var r = Matrix4x4.Rotate(Quaternion.Euler(0, 45, 0));
            var skewedInput = r.MultiplyPoint3x4(_input);
            var rot = Quaternion.LookRotation(skewedInput, Vector3.up);
            // The turn rate is capped: 360°/s at 0.02 s per frame is 7.2° per frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, _turnSpeed * Time.deltaTime);
        }
    }

    void Jump()
    {
        // The cooldown only counts down while the Rigidbody is exactly at rest. After a jump, the
        // player must stand still for about jumpTimeout (0.25 s) before jumping again, and a held
        // button jumps again at that point.
        if (_inputActions.isJumpPressed && _jumpTimeoutDelta <= 0.0f)
        {
            Animation.Jump();
            _jumpTimeoutDelta = jumpTimeout;
            _isNotJumping = false;
            _rb.AddForce(new Vector3(0, _jumpForce, 0), ForceMode.Impulse);
        }
        else
        {
            if (_rb.linearVelocity == Vector3.zero)
            {
                _isNotJumping = true;
                if (_jumpTimeoutDelta >= 0.0f)
                {
                    _jumpTimeoutDelta -= Time.deltaTime;
                }
            }
        }
    }

    void Move()
    {
        // Normalized input has magnitude 1 or 0, so only the speed varies: sprint 8 or walk 4
        // while _isNotJumping, and 3 otherwise. Time.deltaTime here equals the fixed step, so
        // walking gives 4 × 0.02 = 0.08 units per step.
        _rb.MovePosition(transform.position + (transform.forward * _input.normalized.magnitude) *
            (_isNotJumping ? _inputActions.isSprintPressed ? _sprintSpeed : _speed : _jumpSpeed) * Time.deltaTime);
    }

    private void DisableMovementAfterDeath()
    {
        Debug.Log("_isPlayerDead");
        _isPlayerDead = true;
    }
}
