/*
 * Hides the pickup on any trigger contact by disabling both renderers and the collider, then a
 * coroutine re-enables all three after RespawnTime seconds. With the collider off, no further
 * trigger fires until then.
 */
using System.Collections;
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public float RespawnTime = 7f;
    public MeshRenderer meshRenderer;
    public MeshRenderer meshRendererChild;
    public SphereCollider sphereCollider;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("ciao");
        StartCoroutine(SpawnBubble());
        meshRenderer.enabled = false;
        meshRendererChild.enabled = false;
        sphereCollider.enabled = false;
    }

    private IEnumerator SpawnBubble()
    {
        yield return new WaitForSeconds(RespawnTime);
        meshRenderer.enabled = true;
        meshRendererChild.enabled = true;
        sphereCollider.enabled = true;
    }
}
