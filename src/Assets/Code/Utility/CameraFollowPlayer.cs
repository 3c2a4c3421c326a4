using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public Transform player;

    public float x = -7f;
    public float y = 6f;
    public float z = 7f;

    // Update is called once per frame
    void Update()
    {
        // Fixed world-space offset, unaffected by the player's rotation.
        transform.position = player.transform.position + new Vector3(x, y, z);
    }
}
