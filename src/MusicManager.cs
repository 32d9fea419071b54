using UnityEngine;

/// <summary>
/// Sits on "MusicManager" with the AudioSource that plays the menu music.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public void pauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void resumeMusic()
    {
        GetComponent<AudioSource>().UnPause();
    }
}
