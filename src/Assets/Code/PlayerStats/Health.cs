/*
 * Holds player health. TakeDamage lowers it by 1 while it is above 0; otherwise it raises
 * OnPlayerDeath and returns false, and it does this on every such call. Heal adds 15, capped at
 * 100, only while health is above 0.
 */
using UnityEngine;


public class Health : MonoBehaviour
{
    public VoidEventChannelSO OnPlayerDeath;

    public float CurrentHealth = 100;

    public bool TakeDamage()
    {
        if (CurrentHealth > 0)
        {
            CurrentHealth--;
            return true;
        }
        else
        {
            Debug.Log("RAISE");
            OnPlayerDeath.RaiseEvent();
            return false;
        }
    }

    public bool Heal()
    {
        if (CurrentHealth > 0)
        {
            CurrentHealth = CurrentHealth + 15;
            if (CurrentHealth > 100)
            {
                CurrentHealth = 100;
            }

            return true;
        }

        return false;
    }
}
