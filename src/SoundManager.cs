using UnityEngine;
using System.Collections;

/// <summary>
/// Single instance that lives across scene loads. The one-shot methods all share efxSource, so they
/// cut each other off unless PlayIndependentSound is used.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioClip BG;
    public AudioClip click;
    public AudioClip drop;
    public AudioClip shavingFoam;
    public AudioClip yeahSound;
    public AudioClip spoonMixing;
    public AudioClip squicy;


    public AudioClip scenePotatoMesher;
    public AudioClip sceneBubbles;
    public AudioClip sceneStreching;
    public AudioClip scenePoking;
    public AudioClip sceneToy;


    public AudioClip[] relaxing;

    public AudioClip bubbleblast;
    public AudioClip bubbleUpDown;
    public AudioClip streching;
    public AudioClip strechingLeave;
    public AudioClip[] cheeringSounds;

    public AudioSource efxSource, musicSource, efxBackgrondSource;
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    /// <summary>
    /// The first instance wins, and any later copy destroys its own object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Interrupts whatever efxSource is playing and clears looping.
    /// </summary>
    public void PlaySingle(AudioClip clip)
    {
        efxSource.loop = false;
        efxSource.volume = 1;
        efxSource.clip = clip;
        efxSource.Play();
    }

    /// <summary>
    /// Skipped while efxSource is busy. It keeps the previous loop and pitch settings.
    /// </summary>
    public void PlaySingleAtEnd(AudioClip clip)
    {
        if (!efxSource.isPlaying)
        {
            efxSource.volume = 1;
            efxSource.clip = clip;
            efxSource.Play();
        }
    }

    public void PlaySingleAtEndAndStop(AudioClip clip)
    {
        if (!efxSource.isPlaying)
        {
            efxSource.clip = clip;
            efxSource.loop = false;
            efxSource.Play();

        }
    }

    /// <summary>
    /// Clears loop so the next clip does not repeat unless it is set again.
    /// </summary>
    public void StopPlaySingle()
    {
        efxSource.Stop();
        efxSource.loop = false;
    }


    //RandomizeSfx chooses randomly between various audio clips and slightly changes their pitch.
    public void RandomizeSfx(params AudioClip[] clips)
    {
        //Generate a random number between 0 and the length of our array of clips passed in.
        int randomIndex = Random.Range(0, clips.Length);

        //Choose a random pitch to play back our clip at between our high and low pitch ranges.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        //Set the pitch of the audio source to the randomly chosen pitch.
        efxSource.pitch = randomPitch;

        //Set the clip to the clip at our randomly chosen index.
        efxSource.clip = clips[randomIndex];

        //Play the clip.
        efxSource.Play();
    }


    /// <summary>
    /// After t seconds this stops efxSource, even if a different clip has started on it by then.
    /// </summary>
    public void PlaySingleForSec(AudioClip clip, float t)
    {
        efxSource.clip = clip;
        StartCoroutine(StopClip(t));
        efxSource.Play();
    }


    IEnumerator StopClip(float t)
    {
        yield return new WaitForSeconds(t);
        StopPlaySingle();
    }


    /// <summary>
    /// Volume stays 0 until a method that sets it back to 1 runs. PlaySingleAtEndAndStop,
    /// PlaySingleForSec and RandomizeSfx do not set the volume.
    /// </summary>
    public void StopPlayingMusicWithVolume()
    {
        efxSource.volume = 0f;
        efxSource.Stop();
    }
    public void PlayMusicInLoop(bool Loop)
    {
        efxSource.loop = Loop;
    }

    /// <summary>
    /// Called on every moving drag frame. The isPlaying guard stops the clip from restarting each
    /// frame.
    /// </summary>
    public void PlayMusicInDrag(AudioClip clip)
    {
        if (!efxSource.isPlaying)
        {
            efxSource.volume = 1;
            efxSource.clip = clip;
            efxSource.Play();
        }
    }
    public void PlayMusicEfxBGInLoop(AudioClip clip)
    {
        efxBackgrondSource.volume = 1;
        efxBackgrondSource.clip = clip;
        efxBackgrondSource.loop = true;
        efxBackgrondSource.Play();
    }

    //Used to stop playing the efx Bg background music
    public void StopPlayingEfxBGMusicWithVolume()
    {
        efxBackgrondSource.volume = 0f;
        efxBackgrondSource.Stop();
    }


    public void PlayCheeringSound()
    {
        // The int Random.Range excludes its upper bound, so every index is valid. An empty array
        // throws.
        PlayIndependentSound(cheeringSounds[Random.Range(0, cheeringSounds.Length)]);
    }



    //called when effect should be played despite of other one (overlapping sounds)
    public void PlayIndependentSound(AudioClip clip)
    {
        // A separate temporary source lets this clip overlap efxSource and ignore its pitch and
        // volume.
        GameObject newAudiosource = new GameObject();
        newAudiosource.AddComponent<AudioSource>();
        newAudiosource.GetComponent<AudioSource>().clip = clip;
        newAudiosource.GetComponent<AudioSource>().Play();
        // Starting a coroutine by name passes only one argument, so the object and the clip length
        // are packed into an array.
        StartCoroutine("destroyEfxIndependentGO", new object[] { newAudiosource, newAudiosource.GetComponent<AudioSource>().clip.length });
    }
    IEnumerator destroyEfxIndependentGO(object[] parms)
    {
        float time = (float)parms[1];
        yield return new WaitForSeconds(time);
        Destroy((GameObject)parms[0]);
    }

    public void PlayBackgroundMusic(AudioClip clip)
    {
        efxBackgrondSource.volume = 1;
        efxBackgrondSource.clip = clip;
        efxBackgrondSource.Play();
    }
}
