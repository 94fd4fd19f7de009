/*
 * Plays one-shot sound effects through the required AudioSource. It can also run a looping
 * coroutine that plays a random sheep sound after each random delay. OnEnable caches the
 * AudioSource, so it must run before any clip is played.
 */
using System.Collections;
using Continue.Utilities;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<SoundManager>.Instance;
        }
    }

    [SerializeField]
    private float minimumSheepSoundTime;

    [SerializeField]
    private float maximumSheepSoundTime;

    [SerializeField]
    private AudioClip[] randomSheepSounds;

    private AudioSource audioSource;

    [SerializeField]
    private float sheepSoundVolume = 1;

    public void PlayAudioClip(AudioClip audioClip)
    {
        PlayAudioClip(audioClip, 1);
    }

    public void PlayAudioClip(AudioClip audioClip, float pitch)
    {
        // Pitch is set on the shared source, so it stays in effect for later clips, including the
        // sheep sounds.
        this.audioSource.pitch = pitch;
        this.audioSource.PlayOneShot(audioClip);
    }

    public void StartRandomSheepSounds()
    {
        StartCoroutine(RandomSheepSounds());
    }

    public void StopRandomSheepSounds()
    {
        // Stops every coroutine on this component; in this class the only one is the sheep loop.
        StopAllCoroutines();
    }

    #region Mono

    private void OnEnable()
    {
        this.audioSource = GetComponent<AudioSource>();
    }

    #endregion

    private IEnumerator RandomSheepSounds()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(this.minimumSheepSoundTime, this.maximumSheepSoundTime));
            this.audioSource.PlayOneShot(randomSheepSounds[Random.Range(0, randomSheepSounds.Length)], this.sheepSoundVolume);
        }
    }
}
