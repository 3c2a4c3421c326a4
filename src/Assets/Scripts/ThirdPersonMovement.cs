/*
 * Moves a CharacterController relative to the camera's heading, applies jumping and gravity, and
 * drives Animator flags and walk and run sounds. Update reads input into _moveDirection and
 * updates _verticalVelocity. FixedUpdate then applies both through Move, which also refreshes
 * animation and audio. When the player-death event arrives, all movement stops, and the next
 * Update sets the death animation and raises game over once.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerInputEvents))]
[RequireComponent(typeof(CharacterController))]
public class ThirdPersonMovement : MonoBehaviour
{
    [Header("Speed")]
    [SerializeField] float walkSpeed = 3f;
    [SerializeField] float sprintSpeed = 6f;
    [SerializeField] float jumpHeight = 3f;
    [Tooltip("Acceleration and deceleration")]
    [SerializeField] float speedChangeRate = 10f;
    [Space(10)]
    [Header("Jump")]
    [Tooltip("Time required to pass before being able to jump again. Set to 0f to instantly jump again")]
    [SerializeField] float jumpTimeout = 0.25f;
    [Tooltip("Time required to pass before entering the fall state. Useful for walking down stairs")]
    [SerializeField] float fallTimeout = 0.15f;
    [Space]
    [Header("Camera")]
    [SerializeField] Transform cameraTransform;

    [Space]
    [Header("Animator")]
    [SerializeField]
    [Range(0.0f, 1.0f)]
    [Tooltip("")]
    float startAnimTime = 0.3f;
    
    /// <summary>
    /// Its handler only sets a flag; Update does the death work on the following frame.
    /// </summary>
    public VoidEventChannelSO OnPlayerDeath;
    /// <summary>
    /// Raised once, from Update, right after the death animation flag is set.
    /// </summary>
    public VoidEventChannelSO OnGameOver;
    
    public AudioManager audioManager;
    private PlayerInputEvents _input;
    private float _speed;
    private const float Gravity = -9.81f;
    private readonly float TerminalVelocity = 53f;
    private CharacterController _characterController;
    private Vector3 _moveDirection;
    
    private float _verticalVelocity;
    private Animator _anim;
    private bool _hasAnimator;
    private float _animationBlend;
    /// <summary>
    /// _jumpTimeoutDelta counts down while grounded and resets to jumpTimeout in the air, and a
    /// jump needs it at or below zero. _fallTimeoutDelta counts down in the air, and FreeFall is
    /// set only after it goes negative.
    /// </summary>
    private float _jumpTimeoutDelta;
    private float _fallTimeoutDelta;
    
    /// <summary>
    /// Jump sets the Jump, Grounded and FreeFall flags through these hashes, while Animate sets its
    /// flags by name string.
    /// </summary>
    private static readonly int SpeedHash = Animator.StringToHash("Corsa");
    private static readonly int JumpHash = Animator.StringToHash("Jump");
    private static readonly int GroundedHash = Animator.StringToHash("Grounded");
    private static readonly int FreeFallHash = Animator.StringToHash("FreeFall");
    private static readonly int MotionSpeedHash = Animator.StringToHash("MotionSpeed");

    private bool _isPlayerDead;
    private bool _deathAnimDone;

    // Start is called before the first frame update
    void Start()
    {
        _characterController = GetComponent<CharacterController>();
        _input = GetComponent<PlayerInputEvents>();
        // TryGetComponent fills _anim and reports whether an Animator exists; Jump and Animate
        // skip every Animator call when it does not.
        _hasAnimator = TryGetComponent(out _anim);

        OnPlayerDeath.OnEventRaised += DisableMovementAfterDeath;
    }

    void OnDestroy()
    {
        OnPlayerDeath.OnEventRaised -= DisableMovementAfterDeath;
    }

    
    // Update is called once per frame
    void Update()
    {
        // _deathAnimDone makes this branch fire once: the Morto flag and the game-over event
        // happen on the first frame after death, and later frames just return.
        if (_isPlayerDead)
        {
            if (!_deathAnimDone)
            {
                _anim.SetBool("Morto", true);
                _deathAnimDone = true;
                OnGameOver.RaiseEvent();
            }
            return;
        }
        
        // Input is read before Jump, so both _moveDirection and _verticalVelocity are ready for
        // the next FixedUpdate.
        GetInputMovement();
        Jump();
    }

    /// <summary>
    /// Movement is applied at the fixed timestep; inside FixedUpdate, Time.deltaTime returns the
    /// fixed step, so Move scales by it.
    /// </summary>
    private void FixedUpdate()
    {
        if (_isPlayerDead) return;
        
        Move();
    }

    private void GetInputMovement()
    {
        var targetSpeed = _input.isSprintPressed ? sprintSpeed : walkSpeed;

        if (_input.moveVector == Vector2.zero) targetSpeed = 0.0f;
        
        var characterVelocity = _characterController.velocity;
        var currentSpeedVec = new Vector3(characterVelocity.x, 0.0f, characterVelocity.z);
        var currentSpeed = currentSpeedVec.magnitude;
        // Blends the current horizontal speed toward targetSpeed scaled by stick magnitude,
        // rounded to three decimals. Example: current 0, target 6, full stick, deltaTime 0.02 and
        // rate 10 give Lerp(0, 6, 0.2) = 1.2.
        _speed = Mathf.Lerp(currentSpeed, targetSpeed * _input.moveVector.magnitude, Time.deltaTime * speedChangeRate);
        _speed = Mathf.Round(_speed * 1000f) / 1000f;
        
        _animationBlend = Mathf.Lerp(_animationBlend, targetSpeed, Time.deltaTime * speedChangeRate);
        
        // Snaps tiny leftovers to zero so the blend settles at exactly 0 when idle.
        if (_animationBlend < 0.01f) _animationBlend = 0f;
        
        var inputDirection = new Vector3(_input.moveVector.x, 0.0f, _input.moveVector.y);

        // Copies only the camera's yaw to the body every frame, so the character always faces the
        // camera's heading with no pitch or roll.
        var transformCameraEulerAngles = cameraTransform.eulerAngles;
        transform.rotation = Quaternion.Euler(0.0f, transformCameraEulerAngles.y, 0.0f);
        
        // Rotating stick input by the camera yaw makes forward mean away from the camera. Example:
        // yaw 90 and stick (0, 1) give world direction (1, 0, 0).
        var transformedDir = Quaternion.Euler(0.0f, transformCameraEulerAngles.y, 0.0f) * inputDirection;

        // Normalizing drops the analog magnitude, so any nonzero stick moves at full walk or
        // sprint speed; no input stays zero because targetSpeed is 0.
        _moveDirection = transformedDir.normalized * targetSpeed;
    }

    private void Move()
    {
        // Both velocities are in units per second and are scaled by the step here.
        _characterController.Move(_moveDirection * Time.deltaTime + new Vector3(0.0f, _verticalVelocity, 0.0f) * Time.deltaTime);
        Animate();
    }

    private void DisableMovementAfterDeath()
    {
        _isPlayerDead = true;
    }

    private void Animate()
    {
        if (_hasAnimator)
        {
           // The branches cover sprinting while moving, walking, and idle; sprint held with no
           // movement falls into the idle branch.
           if (_input.isSprintPressed && _input.moveVector != Vector2.zero)
            {
                _anim.SetBool("Corsa", true);
                _anim.SetBool("Camminata", false);
                audioManager.StopWalkEffect();
                audioManager.PlayRunEffect();
            }
            else if(_input.moveVector != Vector2.zero && !_input.isSprintPressed)
            {
                _anim.SetBool("Corsa", false);
                _anim.SetBool("Camminata", true);
                audioManager.StopRunEffect();
                audioManager.PlayWalkEffect();
            }
            else if (_input.moveVector == Vector2.zero)
            {
                _anim.SetBool("Corsa", false);
                _anim.SetBool("Camminata", false);
                audioManager.StopRunEffect();
                audioManager.StopWalkEffect();
            }
        }
    }
    
    private void Jump()
    {
        // CharacterController.isGrounded reflects the most recent Move, which runs in FixedUpdate.
        if (_characterController.isGrounded)
        {
            _fallTimeoutDelta = fallTimeout;

            if (_hasAnimator)
            {
                _anim.SetBool(GroundedHash, true);
                _anim.SetBool(JumpHash, false);
                _anim.SetBool(FreeFallHash, false);
            }

            // Holds a small downward speed on the ground instead of letting it grow, so the
            // controller keeps contact with the floor.
            if (_verticalVelocity < 0.0f) _verticalVelocity = -2f;

            if (_input.isJumpPressed && _jumpTimeoutDelta <= 0.0f)
            {
                // Solves v = sqrt(2gh) so the apex reaches jumpHeight. Example: jumpHeight 3 gives
                // sqrt(3 * 2 * 9.81) ≈ 7.67 units per second.
                _verticalVelocity = Mathf.Sqrt(jumpHeight * -2f * Gravity);
                if (_hasAnimator) _anim.SetBool(JumpHash, true);
            }

            if (_jumpTimeoutDelta >= 0.0f)
            {
                _jumpTimeoutDelta -= Time.deltaTime;
            }
        }
        else
        {
            // Every airborne frame resets the cooldown, so it only starts counting down after
            // landing.
            _jumpTimeoutDelta = jumpTimeout;

            if (_fallTimeoutDelta >= 0.0f)
            {
                _fallTimeoutDelta -= Time.deltaTime;
            }
            else if (_hasAnimator)
            {
                _anim.SetBool(FreeFallHash, true);
            }
        }

        // Gravity is added in the same call as the jump impulse, so a jump loses one frame of
        // gravity before Move applies it.
        if (_verticalVelocity < TerminalVelocity) _verticalVelocity += Gravity * Time.deltaTime;
    }
    
    /// <summary>
    /// Animation event receiver; the weight test singles out clips that contribute more than half
    /// of the current blend.
    /// </summary>
    private void OnFootstep(AnimationEvent animationEvent)
    {
        if (animationEvent.animatorClipInfo.weight > 0.5f)
        {
        }
    }

    private void OnLand(AnimationEvent animationEvent)
    {
        if (animationEvent.animatorClipInfo.weight > 0.5f)
        {
        }
    }
}
