/*
 * Event channel asset: RaiseEvent hands a ResourceTypes value to every OnEventRaised subscriber
 * and does nothing when there are none.
 */
using UnityEngine;
using UnityEngine.Events;
[CreateAssetMenu(fileName = "PickupResourceEventChannelSO", menuName = "Scriptable Objects/PickupResourceEventChannelSO")]
public class PickupResourceEventChannelSO : ScriptableObject
{
    public UnityAction<ResourceTypes> OnEventRaised;

    public void RaiseEvent(ResourceTypes value)
    {
        OnEventRaised?.Invoke(value);
    }
}
