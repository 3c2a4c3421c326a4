/*
 * Plays the game's audio through AudioSources assigned in the inspector. Start begins the ambient
 * environment source in every scene except build index 0, and the menu source plays on request.
 * All one-shot effects share soundEffectSource: each Play method swaps in its clip and restarts
 * the source, so a new effect cuts off the previous one. Walk and run footsteps have their own
 * sources. Their Play methods ignore calls while the source is already playing, so they can be
 * called every frame, and the Stop methods cut them off at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    [Header("Audio Mixer")] [SerializeField]
    private AudioMixer mixer;

    [Header("Audio Source")]
    [SerializeField] private AudioSource environmentSoundEffectSource;
    [SerializeField] private AudioSource soundEffectSource;

    [SerializeField] private AudioSource walkSoundSource;
    [SerializeField] private AudioSource runSoundSource;
    [SerializeField] private AudioSource menuSource;

    [SerializeField] private AudioClip CraftingStone;
    [SerializeField] private AudioClip CraftingWood;
    [SerializeField] private AudioClip CraftingWater;
    [SerializeField] private AudioClip PodCreation;
    [SerializeField] private AudioClip SpherePickedup;

    

    private void Start()
    {
        // Build index 0 is the scene that ReturnToMenu and ExitCreditsClick load, so the ambience
        // stays silent there.
        if (SceneManager.GetActiveScene().buildIndex != 0)
            environmentSoundEffectSource.Play();
    }

    public void PlayMenuMusic()
    {
        menuSource.Play();
    }

    public void PlayCraftingWood()
    {
        // Setting the clip and then calling Play restarts the shared source from the start of this
        // clip.
        soundEffectSource.clip = CraftingWood;
        soundEffectSource.Play();
    }

    public void PlayCraftingStone()
    {
        soundEffectSource.clip = CraftingStone;
        soundEffectSource.Play();
    }

    public void PlayCraftingWater()
    {
        soundEffectSource.clip = CraftingWater;
        soundEffectSource.Play();
    }

    public void PlayPodCreation()
    {
        soundEffectSource.clip = PodCreation;
        soundEffectSource.Play();
    }

    public void PlaySpherePickedup()
    {
        soundEffectSource.clip = SpherePickedup;
        soundEffectSource.Play();
    }

    public void PlayWalkEffect()
    {
        if (walkSoundSource.isPlaying)
        {
            return;
        }

        StartCoroutine(PlayWalkRoutine());
    }

    public void StopWalkEffect()
    {
        walkSoundSource.Stop();
    }

    public void PlayRunEffect()
    {
        if (runSoundSource.isPlaying)
        {
            return;
        }

        StartCoroutine(PlayRunRoutine());
    }

    public void StopRunEffect()
    {
        runSoundSource.Stop();
    }

    private IEnumerator PlayWalkRoutine()
    {
        walkSoundSource.Play();
        while (walkSoundSource.isPlaying)
            yield return null;
    }

    private IEnumerator PlayRunRoutine()
    {
        runSoundSource.Play();
        while (runSoundSource.isPlaying)
            yield return null;
    }
}
