using UnityEngine;

public class CameraRotation : MonoBehaviour
{
    public float rotationSpeed = 5f;

    public PlayerInputEvents _inputActions;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Yaw turns only while the right mouse button is held, driven by horizontal look and
        // scaled by frame time.
        if (_inputActions.isRightMouseClicked)
        {
            float horizontalInput = _inputActions.lookVector.x;
            transform.Rotate(Vector3.up, horizontalInput * rotationSpeed * Time.deltaTime, Space.World);
        }
    }
}
