/*
 * Each frame, picks one of four engine loops from the RPM and accelerating values on
 * PlayerMovement, and crossfades to it. The chosen source becomes playing and fades toward full
 * volume while the previous one fades out. Only one source fades at a time, so a switch in the
 * middle of a fade silences the older fader at once. Setting pause skips all updates; PauseSound
 * and UnPauseAll act on all four sources.
 */
using UnityEngine;

public class EngineSound : MonoBehaviour
{
    [SerializeField]
    AudioSource soundOn;
    [SerializeField]
    AudioSource soundOff;
    [SerializeField]
    AudioSource soundIdle;
    [SerializeField]
    AudioSource soundMax;
    [SerializeField]
    float varPitch;
    [SerializeField]
    float defualtPitch;

    [SerializeField]
    int maxRPM = 7000, minRPM = 1000;


    AudioSource playing;
    AudioSource fading;

    float RPM;
    bool accelerating;

    [SerializeField]
    float soundTransitionSpeed;

    public bool pause;

    void Start()
    {
        ResetVolume();
        playing = null;
        fading = null;
    }

    void Update()
    {
        if (pause) { return; }
        RPM = GetComponent<PlayerMovement>().RPM;
        accelerating = GetComponent<PlayerMovement>().accelerating;

        PlayEngineSound();
    }

    void PlayEngineSound()
    {
        AudioSource current = null;
        float currentPitch = defualtPitch;
        // The idle band ends at minRPM+200 and the max band starts at maxRPM-100, so with the
        // defaults 1200 and 6900 are the edges.
        if (RPM <= minRPM + 200) //200 to make sound longer
        {
            current = soundIdle;
        }
        else if (RPM >= maxRPM - 100)
        {
            current = soundMax;
        }
        else
        {
            if (accelerating) { current = soundOn; }
            else { current = soundOff; }

            // RPM is a float, so this is float division: 3500 RPM with maxRPM 7000 gives pitch 0.5
            // + varPitch. Idle and max keep defualtPitch.
            currentPitch = RPM / maxRPM + varPitch;
        }

        // On the first call, the chosen source starts at full volume with nothing to fade out.
        if (playing == null) 
        { 
            playing = current;
            playing.volume = 1.0f;
        }
        if (playing != current)
        {
            if (fading != null)
            {
                // A source still fading is cut straight to zero, so only one source fades out at a
                // time.
                fading.volume = 0.0f;   
            }
            fading = playing; 
            playing = current;
        }
        SmoothVolumeTransition(1f);


        if (current != null) {
            current.pitch = currentPitch;
            if (! current.isPlaying)
            {
                current.Play();
            }
        }
    }
    

    void ResetVolume()
    {
        soundOn.volume = 0f;
        soundOff.volume = 0f;
        soundIdle.volume = 0f;
        soundMax.volume = 0f;
    }

    public void PauseSound() {
        if (soundOn.isPlaying) { soundOn.Pause(); }
        if (soundOff.isPlaying) { soundOff.Pause(); }
        if (soundIdle.isPlaying) { soundIdle.Pause(); }
        if (soundMax.isPlaying) { soundMax.Pause(); }
    }

    public void UnPauseAll()
    {
        // Starts all four sources, including those faded to zero, which keep their current volume.
        soundOn.Play();
        soundOff.Play();
        soundIdle.Play();
        soundMax.Play();
    }

    void SmoothVolumeTransition(float targetVolume)
    {
        if (playing != null)
        {
            // Lerp by deltaTime*speed moves a fraction of the remaining gap each frame, so the
            // volume approaches its target without exactly reaching it.
            playing.volume = Mathf.Lerp(playing.volume, targetVolume, Time.deltaTime * soundTransitionSpeed);
        }
        if (fading != null)
        {
            fading.volume = Mathf.Lerp(fading.volume, 0, Time.deltaTime * soundTransitionSpeed);
        }
    }
}
