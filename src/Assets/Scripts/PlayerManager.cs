using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public VoidEventChannelSO OnPlayerDeath;
    
    // Start is called before the first frame update
    void Start()
    {
        OnPlayerDeath.OnEventRaised += PlayerDeath;
    }

    void OnDestroy()
    {
        // Unsubscribe so the channel stops invoking this manager once it is destroyed.
        OnPlayerDeath.OnEventRaised -= PlayerDeath;
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    private void PlayerDeath()
    {
    }
}
