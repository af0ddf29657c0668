/*
 * Plays this object's audio with a pitch that rises with how far it moved since the last
 * UpdateSound call, and pauses the audio when it is nearly still.
 */
using UnityEngine;

public class PointerSounds : MonoBehaviour
{
    AudioSource audio;
    Vector3 lastFramePosition;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.pitch = 0f;
    }

    public void UpdateSound()
    {
        // Squared distance 0..10 maps linearly to pitch 0..3 and is clamped above that range; a
        // move of 2 units gives 4/10 of 3, which is 1.2.
        float newPitch = Mathf.Lerp(0f, 3f, Mathf.InverseLerp(0f, 10f, (transform.position - lastFramePosition).sqrMagnitude));
        if (audio.isPlaying && newPitch < 0.1f)
            audio.Pause();
        else if (!audio.isPlaying && newPitch >= 0.1f)
            audio.Play();
        audio.pitch = newPitch;
        lastFramePosition = transform.position;
    }
}
