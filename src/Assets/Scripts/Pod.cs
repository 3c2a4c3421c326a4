/*
 * Listens on two event channels from Start until OnDestroy; when a pod is created, it sets the
 * Animator's "Pod" flag and plays the pod creation sound through the audio manager.
 */
using UnityEngine;

public class Pod : MonoBehaviour
{
    public UIManager uIManager;
    public AudioManager audioManager;
    
    public VoidEventChannelSO OnPodCreating;
    public PickupResourceEventChannelSO OnDeliveringResource;
    
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        OnPodCreating.OnEventRaised += CreatePod;
        OnDeliveringResource.OnEventRaised += ResourceDelivered;
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Removes both handlers so a later raise on these channels no longer calls into this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        OnPodCreating.OnEventRaised -= CreatePod;
        OnDeliveringResource.OnEventRaised -= ResourceDelivered;
    }

    private void CreatePod()
    {
        anim.SetBool("Pod", true);
        audioManager.PlayPodCreation();
    }

    private void ResourceDelivered(ResourceTypes resource)
    {
    }
}
