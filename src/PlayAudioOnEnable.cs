using UnityEngine;

/// <summary>
/// Plays the AudioSource on this object whenever the object is shown, and on request.
/// </summary>
public class PlayAudioOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        PlaySound();
    }

    public void PlaySound()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
            source.Play();
    }
}
