/*
 * Plays sound effects through four AudioSource components on audioCamera, each used as a fixed
 * channel. Channel 0 carries the ready, time-out and game-over clips and takes the BGM volume.
 * Channel 1 plays the in-row clips, channel 2 the block-falling clip and channel 3 the fever
 * clips. The channel array is created only inside SetVolumeBGM, so that call must come before any
 * play, pause, resume, reset or SFX volume call.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip blockFalling;
    public AudioClip destroyBlockFever;

    public AudioClip timeOut;
    public AudioClip startFever;

    public AudioClip clickSound;

    public AudioClip gameOver;
    public AudioClip ready;

    public AudioClip[] inRows;

    public Camera audioCamera;

    public float soundEffectsVolume;

    private AudioSource[] soundEffectsAudio;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Needs at least four AudioSource components on audioCamera, taken in component order; each
    /// call builds a new array over those same sources.
    /// </summary>
    void InitSound()
    {
        AudioSource[] sources = audioCamera.GetComponents<AudioSource>();

        soundEffectsAudio = new AudioSource[4];

        soundEffectsAudio[0] = sources[0];
        soundEffectsAudio[1] = sources[1];
        soundEffectsAudio[2] = sources[2];
        soundEffectsAudio[3] = sources[3];
    }




    public void PlaySoundEffect(SoundEffects soundEffect)
    {
        switch (soundEffect)
        {
            case SoundEffects.BlockFalling:
                soundEffectsAudio[2].clip = blockFalling;
                soundEffectsAudio[2].Play();
                break;
            case SoundEffects.DestroyBlockFever:
                soundEffectsAudio[3].clip = destroyBlockFever;
                soundEffectsAudio[3].Play();
                break;
            case SoundEffects.TimeOut:
                soundEffectsAudio[0].clip = timeOut;
                // Only the time-out clip loops; GameOver and Ready clear the flag so a loop left
                // on the shared channel does not carry over to them.
                soundEffectsAudio[0].loop = true;
                soundEffectsAudio[0].Play();
                break;
            case SoundEffects.StartFever:
                soundEffectsAudio[3].clip = startFever;
                soundEffectsAudio[3].Play();
                break;
            case SoundEffects.GameOver:
                soundEffectsAudio[0].clip = gameOver;
                soundEffectsAudio[0].loop = false;
                soundEffectsAudio[0].Play();
                break;
            case SoundEffects.Ready:
                soundEffectsAudio[0].clip = ready;
                soundEffectsAudio[0].loop = false;
                soundEffectsAudio[0].Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only InRows selects a clip, from inRows[index], so index must lie within that array; channel
    /// 1 restarts with it.
    /// </summary>
    public void PlaySoundEffect(SoundEffects soundEffect, int index)
    {
        AudioClip clip = null;
        if (soundEffect == SoundEffects.InRows)
        {
            clip = inRows[index];
        }

        soundEffectsAudio[1].clip = clip;
        soundEffectsAudio[1].Play();
    }

    internal void PauseSound(SoundEffects soundEffect)
    {
        // The clip check keeps these calls from acting on channel 0 while it holds another clip,
        // such as the game-over sound.
        if (soundEffect == SoundEffects.TimeOut && soundEffectsAudio[0].clip == timeOut)
        {
            soundEffectsAudio[0].Pause();
            // The paused position in seconds is stored in the x of the source's local scale, where
            // ResumeSound reads it back.
            soundEffectsAudio[0].transform.localScale = new Vector3(soundEffectsAudio[0].time, 0f, 0f);
        }
    }

    internal void ResumeSound(SoundEffects soundEffect)
    {
        if (soundEffect == SoundEffects.TimeOut && soundEffectsAudio[0].clip == timeOut)
        {
            soundEffectsAudio[0].Play();
            // Setting time after Play resumes the time-out loop from the saved position.
            soundEffectsAudio[0].time = soundEffectsAudio[0].transform.localScale.x;
        }
    }

    internal void ResetSound(SoundEffects soundEffect)
    {
        if (soundEffect == SoundEffects.TimeOut && soundEffectsAudio[0].clip == timeOut)
        {
            soundEffectsAudio[0].Stop();
        }
    }

    internal void SetVolumeBGM(float value)
    {
        InitSound();
        soundEffectsAudio[0].volume = value;
    }

    /// <summary>
    /// Applies one volume to channels 1 to 3; channel 0 follows SetVolumeBGM instead.
    /// </summary>
    internal void SetVolumeSFX(float value)
    {
        soundEffectsAudio[1].volume = value;
        soundEffectsAudio[2].volume = value;
        soundEffectsAudio[3].volume = value;
    }
}
