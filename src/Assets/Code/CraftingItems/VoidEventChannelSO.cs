/*
 * Parameterless event channel asset: RaiseEvent calls each OnEventRaised subscriber, or does
 * nothing if none are subscribed.
 */
using UnityEngine;
using UnityEngine.Events;
[CreateAssetMenu(fileName = "VoidEventChannelSO", menuName = "Scriptable Objects/VoidEventChannelSO")]
public class VoidEventChannelSO : ScriptableObject
{
    public UnityAction OnEventRaised;

    public void RaiseEvent()
    {
        OnEventRaised?.Invoke();
    }
}
