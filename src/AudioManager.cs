/*
 * Plays game sound by index. Start adds one AudioSource per entry of audioClipArray to this
 * GameObject, so clip index i and source index i match, and every public method takes that index.
 * Other scripts find this component by its tag and call Play, PlayLoop, Stop and the fades by
 * number. Fades are coroutines: each waits the given seconds, changes volume by a fixed step and
 * starts the next step until a limit is reached. muteSound blocks starting, resuming and fading
 * sound, but not stopping or pausing. The methods need Start to have built the source array first.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
    public AudioClip[] audioClipArray;
    [System.NonSerialized]public bool muteSound;
    private AudioSource[] audioSourceArray;
    private int[] pausedAudioArray;                   //To keep track of which audio are currently paused.
    private int pausedAudioCount;
    private int i;
    private bool isPlaying;
    private float x;
    private float startTime;
    private int y;
    private bool isFadingIn;
    private bool killingAudio;

	void Awake () {
	    
	}

    void Start()
    {
        audioSourceArray = new AudioSource[audioClipArray.Length];

        //Attach AudioSources to match audioClipArray size and counterpart of autioClips.
        //USE THIS TO CONSTRUCT AUDIO! [ATTACH ALL AUDIO INTO ARRAY AND USE ARRAY NUMBERS TO CALL THEM.]
        for (i = 0; i < audioSourceArray.Length; i++)
        {
            // Each source is a separate component on this same GameObject, so all tracks share its
            // position.
            AudioSource temp = this.gameObject.AddComponent<AudioSource>();
            temp.clip = audioClipArray[i];

            audioSourceArray[i] = temp;
        }

        // Sized to the track count because at most every track can be paused at once.
        pausedAudioArray = new int[audioClipArray.Length];
    }

    /// <summary>
    /// Every method indexes audioSourceArray directly, so an index outside 0 to Length-1 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool IsPlaying(int i)
    {
        if (audioSourceArray[i].isPlaying)
        {
            return true;
        }

        return false;
    }

    public void KillAllAudio()
    {
        killingAudio = true;

        for (i = 0; i < audioSourceArray.Length; i++)
        {
            if (audioSourceArray[i].isPlaying)
            {
                audioSourceArray[i].Stop();
            }
        }

        killingAudio = false;
    }

    /// <summary>
    /// A trackToKeep outside the array matches no index, so every track is stopped.
    /// </summary>
    public void KillAllAudio(int trackToKeep)
    {
        for (i = 0; i < audioSourceArray.Length; i++)
        {
            if (i != trackToKeep)
            {
                if (audioSourceArray[i].isPlaying)
                {
                    audioSourceArray[i].Stop();
                }
            }
        }
    }

    public void PauseAllAudio()
    {
        // Resetting the count makes each call replace the list. A source paused earlier has
        // isPlaying false, so a second call in a row records nothing, and ResumeAllAudio then
        // restarts nothing.
        pausedAudioCount = 0;

        for (i = 0; i < audioSourceArray.Length; i++)
        {
            if (audioSourceArray[i].isPlaying)
            {
                audioSourceArray[i].Pause();
                pausedAudioArray[pausedAudioCount] = i;
                pausedAudioCount++;
            }
        }
    }

    public void ResumeAllAudio()
    {
        if (muteSound == false)
        {
            // Play on a paused source resumes it where it stopped. When muted nothing resumes, but
            // the list and count are kept, so a later call after unmuting still resumes them.
            for (i = 0; i < pausedAudioCount; i++)
            {
                audioSourceArray[pausedAudioArray[i]].Play();
            }
        }
    }

    public void Play(int i)
    {
        // Does nothing while the track is already playing, so calling it every frame starts the
        // clip only once; PlayOverride restarts instead.
        if (!audioSourceArray[i].isPlaying && muteSound == false)
        {
            audioSourceArray[i].loop = false;
            audioSourceArray[i].Play();
            isPlaying = true;
        }
    }

    public void Play(int i, float delay)
    {
        if (!audioSourceArray[i].isPlaying && muteSound == false)
        {
            audioSourceArray[i].loop = false;
            // The delay is in seconds, and isPlaying on the source turns true only once the
            // delayed clip actually starts.
            audioSourceArray[i].PlayDelayed(delay);
            isPlaying = true;
        }
    }

    public void Play(int i, float delay, float volume)
    {
        if (!audioSourceArray[i].isPlaying && muteSound == false)
        {
            audioSourceArray[i].loop = false;
            audioSourceArray[i].PlayDelayed(delay);
            audioSourceArray[i].volume = volume;
            isPlaying = true;
        }
    }

    /// <summary>
    /// Restarts the clip from its beginning even when it is already playing.
    /// </summary>
    public void PlayOverride(int i)
    {
        if (muteSound == false)
        {
            audioSourceArray[i].loop = false;
            audioSourceArray[i].Play();
            isPlaying = true;
        }
    }

    public void PlayOverride(int i, float volume)
    {
        if (muteSound == false)
        {
            audioSourceArray[i].loop = false;
            audioSourceArray[i].volume = volume;
            audioSourceArray[i].Play();
            isPlaying = true;
        }
    }

    public void PlayLoop(int i, float volume)
    {
        if (!audioSourceArray[i].isPlaying && muteSound == false)
        {
            // The loop flag stays set until a later Play or PlayOverride clears it, so Stop
            // followed by Play plays the clip once.
            audioSourceArray[i].loop = true; //LOOP
            audioSourceArray[i].volume = volume;
            audioSourceArray[i].Play();
        }
    }

    public void Stop(int i)
    {
        audioSourceArray[i].Stop();
        isPlaying = false;
    }

    public void Pause(int i)
    {
        if (audioSourceArray[i].isPlaying)
        {
            audioSourceArray[i].Pause();
            isPlaying = false;
        }
    }

    public void Volume(int i, float x)
    {
        if (muteSound == false)
        {
            // While muted the volume is left as it was.
            audioSourceArray[i].volume = x;
        }
    }

    /// <summary>
    /// Each step lowers volume by 0.1, then RecursiveFadeOut waits the given seconds and repeats.
    /// From 1.0 that is about ten steps, roughly 10 times seconds, before the volume is no longer
    /// above 0 and the source is stopped. If muteSound turns true during the fade, this method does
    /// nothing and the chain ends with the track still playing.
    /// </summary>
    public void FadeOut(int i, float seconds)
    {
        if (muteSound == false && audioSourceArray[i].volume > 0.0f)
        {
            audioSourceArray[i].volume -= 0.1f;
            StartCoroutine(RecursiveFadeOut(i, seconds));
        }
    }

    IEnumerator RecursiveFadeOut(int i, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (audioSourceArray[i].volume > 0.0f)
        {
            FadeOut(i, seconds);
        }
        else
        {
            audioSourceArray[i].Stop();
        }
    }

    /// <summary>
    /// isFadingIn is a single flag for the whole manager. The first call zeroes this track's
    /// volume, and the repeated calls skip that. Volume then rises by 0.1 every given seconds until
    /// it reaches the target, and the flag is cleared. For example, a target of 0.5 takes about
    /// five steps.
    /// </summary>
    public void FadeIn(int i, float seconds, float volume)
    {
        if (muteSound == false)
        {
            if (isFadingIn == false)
            {
                audioSourceArray[i].volume = 0.0f;
                isFadingIn = true;
            }

            if (audioSourceArray[i].isPlaying == false)
            {
                audioSourceArray[i].Play();
            }

            if (audioSourceArray[i].volume < volume)
            {
                audioSourceArray[i].volume += 0.1f;

                StartCoroutine(RecursiveFadeIn(i, seconds, volume));
            }
            else
            {
                isFadingIn = false;
            }
        }
    }

    IEnumerator RecursiveFadeIn(int i, float seconds, float volume)
    {
        yield return new WaitForSeconds(seconds);

        FadeIn(i, seconds, volume);
    }

    /// <summary>
    /// Both tracks must already be playing; otherwise it only logs. Every speedInSeconds, one track
    /// loses volumePerSecond of volume and the other gains the same amount.
    /// </summary>
    public void CrossFade(int trackToFadeOut, int trackToFadeIn, float speedInSeconds, float volumePerSecond)
    {
        if (muteSound == false)
        {
            if (audioSourceArray[trackToFadeOut].isPlaying && audioSourceArray[trackToFadeIn].isPlaying)
            {
                StartCoroutine(XFadeOut(trackToFadeOut, speedInSeconds, volumePerSecond));
                StartCoroutine(XFadeIn(trackToFadeIn, speedInSeconds, volumePerSecond));
            }
            else
            {
                Debug.Log(this.gameObject.name + ": ERROR CrossFade(), One of the designated tracks is not playing.");
            }
        }
    }

    IEnumerator XFadeOut(int i, float speed, float volume)
    {
        yield return new WaitForSeconds(speed);

        audioSourceArray[i].volume -= volume;

        // Example with a step of 0.25 from 1.0: the volume goes 0.75, 0.5, 0.25, then 0.0. That
        // last value is not above 0.1, so it is set to 0 and the chain ends, with the track still
        // playing silently.
        if (audioSourceArray[i].volume > 0.1f)
        {
            StartCoroutine(XFadeOut(i, speed, volume));
        }
        else
        {
            audioSourceArray[i].volume = 0.0f;
        }
    }

    IEnumerator XFadeIn(int j, float speed, float volume)
    {
        yield return new WaitForSeconds(speed);

        audioSourceArray[j].volume += volume;

        // Once the volume reaches 0.9 or more, the last step snaps it to full volume.
        if (audioSourceArray[j].volume < 0.9f)
        {
            StartCoroutine(XFadeIn(j, speed, volume));
        }
        else
        {
            audioSourceArray[j].volume = 1.0f;
        }
    }
}
