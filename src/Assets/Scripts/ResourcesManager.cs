/*
 * Drives the player's interactions with resources, the pod and the pod table. Entering a trigger
 * decides which single interaction is offered and shows the interact prompt, and leaving one hides
 * it. In Update, pressing interact while an interaction is offered either raises pod creation,
 * delivers the carried resource, or picks up the nearby resource and plays a matching sound. The
 * correct-resource event clears the carried flag so that another pickup is allowed.
 */
using System;
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
    public UIManager UIManager;
    public GameManager GameManager;
    public AudioManager AudioManager;
    
    
    private PlayerInputEvents _inputActions;
    
    public VoidEventChannelSO OnPodCreating;
    public PickupResourceEventChannelSO OnDeliveringResource;
    
    public VoidEventChannelSO OnCorrectResourceCollected;
    
    /// <summary>
    /// Type of the resource in reach or carried; set when entering a matching resource trigger and
    /// reset to None after a delivery.
    /// </summary>
    ResourceTypes currentResourceNearBy;
    /// <summary>
    /// True while a resource is carried; it blocks further pickups in OnTriggerEnter and decides
    /// whether a delivery sends the type or None. Only ResourceCollected sets it back to false.
    /// </summary>
    bool currentResourceNearByCollected = false;
    private bool canInteract;

    /// <summary>
    /// Each branch in OnTriggerEnter that offers an interaction sets all three flags, so at most
    /// one is true after it.
    /// </summary>
    private bool isInteractingPod;
    private bool isInteractingPodTable;
    private bool isInteractingResources;

    // Start is called before the first frame update
    void Start()
    {
        _inputActions = GetComponent<PlayerInputEvents>();

        OnCorrectResourceCollected.OnEventRaised += ResourceCollected;
    }

    void OnDestroy()
    {
        OnCorrectResourceCollected.OnEventRaised -= ResourceCollected;
    }

    // Update is called once per frame
    void Update()
    {
        // canInteract is cleared at once, so holding the button acts only once; the player must
        // leave and re-enter a trigger to interact again.
        if (_inputActions.isInteractPressed && canInteract)
        {
            UIManager.Interact.SetActive(false);
            canInteract = false;
            Debug.Log("INTERACT");
            
            // Pod creation takes priority and returns early, so the table and resource branches
            // are skipped for that press.
            if (GameManager.PodCreated == false && isInteractingPod)
            {
                Debug.Log("crea pod");
                OnPodCreating.RaiseEvent(); //creation of the pod
                return;
            }
            if (isInteractingPodTable)
            {
                // Example: carrying Roccia at the table raises Roccia, and with nothing carried it
                // raises None. The collected flag stays set, so until the correct-resource event
                // clears it, a further delivery sends None.
                OnDeliveringResource.RaiseEvent(currentResourceNearByCollected ? currentResourceNearBy : ResourceTypes.None);//the resource is ditected and will be used for the game
                currentResourceNearBy = ResourceTypes.None;
            }
            else if (isInteractingResources)
            {
                // Types other than these three play no sound but are still marked as collected.
                switch (currentResourceNearBy)
                {
                    case ResourceTypes.Pianta:
                        AudioManager.PlayCraftingWood();
                        break;
                    case ResourceTypes.Roccia:
                        AudioManager.PlayCraftingStone();
                        break;
                    case ResourceTypes.Acqua:
                        AudioManager.PlayCraftingWater();
                        break;
                }
                currentResourceNearByCollected = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("TRIGGER" + other.gameObject.tag);
        Resource currentResource = other.gameObject.GetComponent<Resource>();
        // A resource is offered only after the pod exists, while nothing is carried, and only if
        // its type is the one the game currently wants; other resources show no prompt.
        if (currentResource != null && GameManager.PodCreated && currentResourceNearByCollected == false && currentResource.Type == GameManager.CurrentResourceToCollect)
        {
            canInteract = true;
            UIManager.Interact.SetActive(true);
            currentResourceNearBy = currentResource.Type;
            isInteractingPod = false;
            isInteractingPodTable = false;
            isInteractingResources = true;
        }
        
        // These checks are independent, so if one collider both has a Resource and carries one of
        // these tags, the later block's flags win.
        if (other.gameObject.tag.Equals("Pod"))
        {
            Debug.Log("POD");
            if (GameManager.PodCreated == false)
            {
                canInteract = true;
                UIManager.Interact.SetActive(true);
                isInteractingPod = true;
                isInteractingPodTable = false;
                isInteractingResources = false;
            }
        }
        
        if (other.gameObject.tag.Equals("PodTable") && GameManager.PodCreated)
        {
            Debug.Log("POD TABLE");
            canInteract = true;
            UIManager.Interact.SetActive(true);
            isInteractingPod = false;
            isInteractingResources = false;
            isInteractingPodTable = true;
        }
    }
    
    /// <summary>
    /// Leaving hides the prompt but keeps the interaction flags and currentResourceNearBy; the next
    /// qualifying entry replaces them.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Resource>() != null)
        {
            UIManager.Interact.SetActive(false);
            canInteract = false;
        }
        
        if (other.gameObject.tag.Equals("Pod") || other.gameObject.tag.Equals("PodTable"))
        {
            canInteract = false;
            UIManager.Interact.SetActive(false);
        }
    }
    
    /// <summary>
    /// Handler for the correct-resource channel; it re-enables pickups in OnTriggerEnter.
    /// </summary>
    void ResourceCollected()
    {
        currentResourceNearByCollected = false;
    }
}
