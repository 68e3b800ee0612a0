/*
 * Plays the music clip whose name matches the given name; if several clips share that name, the
 * last match is the one left playing.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioClip[] musicClips;

    public void PlayMusic (string name)
    {
        foreach (AudioClip clip in musicClips)
        {
            if (clip.name == name)
            {
                audio.clip = clip;
                audio.Play();
            }
        }
    }
}
