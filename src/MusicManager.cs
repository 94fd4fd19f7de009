/*
 * Plays one background track at a time on the required AudioSource. It switches tracks with a
 * fade-out, or waits for the current track to end first. PlayMusicClip and StopMusicClip go
 * through the FadeOutMusic coroutine, whose isFading flag keeps overlapping fades from running
 * twice; a second caller waits and then runs its own completion handler. StartMusicClip maps the
 * enum to a serialized clip, sets looping and restores full volume: title and in-game music loop,
 * while high-score and try-again play once. OnEnable caches the AudioSource, so it must run before
 * the other methods.
 */
using System.Collections;
using System.Collections.Generic;
using Continue.Utilities;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public enum MusicClip
    {
        None = 0,
        TitleMusic = 1,
        InGameMusic = 2,
        NewHighScoreMusic = 3,
        TryAgainMusic = 4
    }

    #region Static Properties

    public static MusicManager SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<MusicManager>.Instance;
        }
    }

    #endregion

    [SerializeField]
    private AudioClip titleMusicClip;

    [SerializeField]
    private AudioClip inGameMusicClip;

    [SerializeField]
    private AudioClip highScoreMusicClip;

    [SerializeField]
    private AudioClip tryAgainMusicClip;

    private MusicClip currentMusicClip;

    private AudioSource audioSource;

    [SerializeField]
    private float backgroundMusicFadeTime = 2f;

    [SerializeField]
    private float maximumVolumeLevel = 0.8f;

    [SerializeField]
    private float duckingVolumeLevel = 0.5f;

    // private details

    private bool isFading = false;

    public void PlayMusicClip(MusicClip musicClip)
    {
        // A request for the track already playing is ignored, so the track does not restart from
        // the beginning.
        if (currentMusicClip == musicClip && audioSource.isPlaying)
        {
            return;
        }

        if (audioSource.isPlaying)
        {
            StartCoroutine(FadeOutMusic(delegate()
                {
                    StartMusicClip(musicClip);
                }));
        }
        else
        {
            StartMusicClip(musicClip);
        }
    }

    public void QueueMusicClip(MusicClip musicClip)
    {
        if (currentMusicClip == musicClip && audioSource.isPlaying)
        {
            return;
        }
        
        // The coroutine waits for the current clip to stop. While a looping clip is playing, that
        // only happens once something else stops it.
        StartCoroutine(StartMusicClipAfterAudioSourceFinish(musicClip));
    }

    public void DuckMusicClipVolume(bool duck)
    {
        audioSource.volume = duck ? this.duckingVolumeLevel : this.maximumVolumeLevel;
    }

    public void StopMusicClip(bool fadeOut)
    {
        if (fadeOut)
        {
            StartCoroutine(FadeOutMusic(null));
        }
        else
        {
            audioSource.Stop();
        }
    }

    public void Pause(bool shouldPause)
    {
        if (shouldPause)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.Play();
        }
    }

    #region Mono

    private void OnEnable()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.volume = this.maximumVolumeLevel;
    }

    #endregion

    private void StartMusicClip(MusicClip musicClip)
    {
        this.currentMusicClip = musicClip;

        switch (this.currentMusicClip)
        {
            case MusicClip.TitleMusic:
                this.audioSource.clip = titleMusicClip;
                this.audioSource.loop = true;
                break;

            case MusicClip.InGameMusic:
                this.audioSource.clip = inGameMusicClip;
                this.audioSource.loop = true;
                break;

            case MusicClip.NewHighScoreMusic:
                this.audioSource.clip = highScoreMusicClip;
                this.audioSource.loop = false;
                break;

            case MusicClip.TryAgainMusic:
                this.audioSource.clip = tryAgainMusicClip;
                this.audioSource.loop = false;
                break;

            // None or an unknown value returns before Play, which leaves the source stopped after
            // a fade-out.
            default:
                return;
        }

        // Volume is reset because a preceding fade leaves it at or below zero.
        this.audioSource.volume = this.maximumVolumeLevel;
        this.audioSource.Play();
    }

    private delegate void FadeOutMusicCompletionHandler();

    private IEnumerator FadeOutMusic(FadeOutMusicCompletionHandler completionHandler)
    {
        if (!isFading)
        {
            isFading = true;

            while (audioSource.volume > 0)
            {
                // Volume drops by one full unit per backgroundMusicFadeTime seconds. For example,
                // starting at 0.8 with a 2-second fade time, it reaches zero after about 1.6
                // seconds.
                audioSource.volume -= Time.deltaTime / backgroundMusicFadeTime;
                yield return 0;
            }

            audioSource.Stop();

            if (completionHandler != null)
            {
                completionHandler();
            }

            isFading = false;
        }
        else if (completionHandler != null)
        {
            // A fade is already running, so this caller waits for it to finish and then runs its
            // own handler instead of starting a second fade.
            while (isFading)
            {
                yield return 0;
            }

            completionHandler();
        }
    }

    private IEnumerator StartMusicClipAfterAudioSourceFinish(MusicClip musicClip)
    {
        while (audioSource.isPlaying)
        {
            yield return 0;
        }

        StartMusicClip(musicClip);
    }
}
