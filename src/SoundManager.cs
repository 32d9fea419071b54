using UnityEngine;

/// <summary>
/// Sits on "SoundManager" with the AudioSource that plays the button click.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public bool Sound = true;

    public void SoundControl()
    {
        Sound = !Sound;
    }

    public void ButtonSoundClip()
    {
        if (Sound == true)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
