using System;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]  float walkSpeed = 2f;
    [SerializeField] float runSpeed = 4f;
    [SerializeField] float speedChangeRate = 10f;
    [SerializeField] float jumpHeight = 1f;
    [Header("Player Grounded")]
    [Tooltip("If the character is grounded or not. Not part of the CharacterController built in grounded check")]
    public bool Grounded = true;
    [Tooltip("Useful for rough ground")]
    public float GroundedOffset = -0.14f;
    [Tooltip("The radius of the grounded check. Should match the radius of the CharacterController")]
    public float GroundedRadius = 0.5f;
    [Tooltip("What layers the character uses as ground")]
    public LayerMask GroundLayers;
    [Space(10)]
    [Header("Jump")]
    [Tooltip("Time required to pass before being able to jump again. Set to 0f to instantly jump again")]
    [SerializeField] float jumpTimeout = 0.25f;
    [Tooltip("Time required to pass before entering the fall state. Useful for walking down stairs")]
    [SerializeField] float fallTimeout = 0.15f;
    
    // Reference
    private PlayerInputEvents _input;
    private readonly float _gravity = -9.81f;
    private CharacterController _characterController;
    private Vector3 _moveDirection;
    private float _speed;
    private float _turnSpeed = 360f;

    [SerializeField] private Transform _playerMashTransform;
    
    private float _jumpTimeoutDelta; // Timeout System for Jump
    private float _fallTimeoutDelta; // Timeout System for Falling
    private float _verticalVelocity;

    private void Start()
    {
        _input = GetComponent<PlayerInputEvents>();
        _characterController = GetComponent<CharacterController>();
    }
    
    private void Update()
    {
        Jump();
        GroundedCheck();
        GetInputMovement();
        Look();
    }

    private void GetInputMovement()
    {
        // Set Default Move Speed
        var targetSpeed = GetCurrentSpeed();
        
        // Set Speed to Zero if no Input
        if (_input.moveVector == Vector2.zero) targetSpeed = 0.0f;
        
        var characterVelocity = _characterController.velocity;
        // Get Movement VEC3, set Y to 0
        var currentSpeedVec = new Vector3(characterVelocity.x, 0.0f, characterVelocity.z);
        // Store the Current Velocity without the Up Axis (Y)
        var currentSpeed = currentSpeedVec.magnitude;

        // Check if current is Different than Needed, then Lerp it
        // Otherwise Keep it Set to targetSpeed
        const float speedOffset = 0.1f;
        if (currentSpeed < targetSpeed - speedOffset || currentSpeed > targetSpeed + speedOffset)
        {
            _speed = Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime * speedChangeRate);
            // Round output to the 3rd digit
            _speed = Mathf.Round(_speed * 1000f) / 1000f;
        }
        else
        {
            _speed = targetSpeed;
        }
        
        // Get Input Direction, Store Movement
        // To Set Direction Relative to Rotation
        var inputDirection = GetInputDirection();
        _moveDirection = GetMovement(inputDirection, _speed);
        
        // Move the Player CharacterController and adjust for Jump Velocity
        _characterController.Move(_moveDirection + new Vector3(0.0f, _verticalVelocity, 0.0f) * Time.deltaTime);
    }

    private Vector3 GetInputDirection()
    {
        var inputDirection = new Vector3(_input.moveVector.x, 0.0f, _input.moveVector.y).normalized;

        // if there is a move input, make the direction relative to the player's orientation
        if (_input.moveVector != Vector2.zero)
        {
            inputDirection = transform.right * _input.moveVector.x + transform.forward * _input.moveVector.y;
        }

        return inputDirection;
    }
    
    private Vector3 GetMovement(Vector3 inputDirection, float speed)
    {
        // Get Movement Speed
        return inputDirection.normalized * (speed * Time.deltaTime);
    }
    
    private float GetCurrentSpeed()
    {
        // Check if Sprint or Walk
        return _input.isSprintPressed ? runSpeed : walkSpeed;
    }

    private void Look()
    {
        _characterController.transform.Rotate(Vector3.up * _input.moveVector.x * (100.0f * Time.deltaTime));
        _characterController.transform.Rotate(Vector3.up * _input.lookVector.x * (100.0f * Time.deltaTime));
    }

    private void GroundedCheck()
    {
        // set sphere position, with offset. -0.14f
        var spherePosition = new Vector3(transform.position.x, transform.position.y - GroundedOffset, transform.position.z);
        
        // Check if the Character is Grounded
        Grounded = Physics.CheckSphere(spherePosition, GroundedRadius, GroundLayers, QueryTriggerInteraction.Ignore);
    }
    
    private void Jump()
    {
        // if player is Grounded
        if (Grounded)
        {
            // Set the Fall Timeout Delta
            _fallTimeoutDelta = fallTimeout;

            // If Speed Less than 0 +-2 for Animation
            // Fixes a Grounded Bug
            if (_verticalVelocity < 0.0f)
            {
                _verticalVelocity = -2f;
            }
            
            // if Player clicks Jump Button and Action is not on cooldown
            if (_input.isJumpPressed && _jumpTimeoutDelta <= 0.0f)
            {
                // Set speed to the formula to Jump the desired Height
                _verticalVelocity = Mathf.Sqrt(jumpHeight * -2f * _gravity);
            }

            // Jump on Timeout
            if (_jumpTimeoutDelta >= 0.0f)
            {
                _jumpTimeoutDelta -= Time.deltaTime;
            }
        }
        // Player is not Grounded
        else
        {
            // Set Jump Cooldown
            _jumpTimeoutDelta = jumpTimeout;

            // Fall Timeout Check
            if (_fallTimeoutDelta >= 0.0f)
            {
                _fallTimeoutDelta -= Time.deltaTime;
            }
        }

        _verticalVelocity += _gravity * Time.deltaTime;
    }

    private void OnDrawGizmosSelected()
    {
        var transparentGreen = new Color(0.0f, 1.0f, 0.0f, 0.35f);
        var transparentRed = new Color(1.0f, 0.0f, 0.0f, 0.35f);
        
        // Check if is Grounded then Color it
        Gizmos.color = Grounded ? transparentGreen : transparentRed;
        // Draw the Sphere
        Gizmos.DrawSphere(new Vector3(transform.position.x, transform.position.y - GroundedOffset, transform.position.z), GroundedRadius);
    }
    
}
