/*
 * Zooms the child orthographic camera from scroll input: Update moves a clamped target size, then
 * eases the camera's size toward it.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public float zoomSpeed = 7;
    public float zoomSmoothness = 5f;
    public float minZoom = 5f;
    public float maxZoom = 12f;

    public PlayerInputEvents _inputActions;

    private float _currentZoom;

    private Camera m_Camera;

    void Awake()
    {
        m_Camera = GetComponentInChildren<Camera>();
    }

    void Update()
    {
        // Positive scroll lowers the target, which zooms in. _currentZoom starts at 0, so the
        // first frame clamps it to minZoom (5).
        _currentZoom = Mathf.Clamp(
            _currentZoom - _inputActions.scrollVector.y * zoomSpeed * Time.deltaTime,
            minZoom,
            maxZoom
        );

        m_Camera.orthographicSize = Mathf.Lerp(
            m_Camera.orthographicSize,
            _currentZoom,
            zoomSmoothness * Time.deltaTime
        );
    }
}
