/*
 * Runs the three-step resource delivery goal and the game-over flow through event channels. Start
 * subscribes handlers to the game-over, pod-creation and delivery channels, and OnDestroy removes
 * the same three. A delivery that matches CurrentResourceToCollect advances it from the first
 * resource to the second and then the third. Each match marks the step, tells UIManager and raises
 * OnCorrectResourceCollected, and the third match freezes time and shows completion. A wrong
 * delivery of Roccia shows the instructions for the earliest unfinished step.
 */
using System.Collections;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    public UIManager UIManager;
    
    public ResourceTypes CurrentResourceToCollect = ResourceTypes.Roccia;
    public ResourceTypes FirstResourceToCollect = ResourceTypes.Roccia;
    public ResourceTypes SecondResourceToCollect = ResourceTypes.Acqua;
    public ResourceTypes ThirdResourceToCollect = ResourceTypes.Pianta;

    public VoidEventChannelSO OnPlayerDeath;
    public VoidEventChannelSO OnGameOver;

    public VoidEventChannelSO OnPodCreating;
    public VoidEventChannelSO OnCorrectResourceCollected;
    public PickupResourceEventChannelSO OnDeliveringResource;

    public bool PodCreated;
    public bool FirstResourceCollected;
    public bool SecondResourceCollected;
    public bool ThirdResourceCollected;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribed in Start, so events raised before this object's Start runs are not seen.
        OnGameOver.OnEventRaised += EndGame;
        OnPodCreating.OnEventRaised += CreatePod;
        OnDeliveringResource.OnEventRaised += ResourceDelivered;
    }

    void OnDestroy()
    {
        OnGameOver.OnEventRaised -= EndGame;
        OnPodCreating.OnEventRaised -= CreatePod;
        OnDeliveringResource.OnEventRaised -= ResourceDelivered;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void EndGame()
    {
       StartCoroutine(GameOver());
    }

    private IEnumerator GameOver()
    {
        // WaitForSeconds counts scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(5f);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        UIManager.SetVisibleGameOverPanel();
    }

    private void CreatePod()
    {
        PodCreated = true;
    }


    private void ResourceDelivered(ResourceTypes resource)
    {
        if (resource == CurrentResourceToCollect)
        {
            // With the default fields, delivering Roccia while it is current takes this branch and
            // makes Acqua current.
            if (resource == FirstResourceToCollect)
            {
                CurrentResourceToCollect = SecondResourceToCollect;
                FirstResourceCollected = true;
                UIManager.FirstStepComplete();

                OnCorrectResourceCollected.RaiseEvent();
            }
            else if (resource == SecondResourceToCollect)
            {
                CurrentResourceToCollect = ThirdResourceToCollect;
                SecondResourceCollected = true;
                UIManager.SecondStepComplete();

                OnCorrectResourceCollected.RaiseEvent();
            }
            else if (resource == ThirdResourceToCollect)
            {
                // Time stays frozen until UIManager's ReturnToMenu or CreditsClick resets
                // timeScale to 1.
                Time.timeScale = 0;
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.Confined;
                UIManager.ThirdStepComplete();
            }
        }
        else
        {
            // For example, after step one Roccia no longer matches because Acqua is current, so
            // the step 2 instructions show.
            if (resource == ResourceTypes.Roccia)
            {
                if (!FirstResourceCollected)
                {
                    UIManager.ShowIstruzioniStep1();
                }
                else if (!SecondResourceCollected)
                {
                    UIManager.ShowIstruzioniStep2();
                }
                else if (!ThirdResourceCollected)
                {
                    UIManager.ShowIstruzioniStep3();
                }
            }
        }
    }
}
