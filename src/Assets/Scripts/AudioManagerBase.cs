using UnityEngine;
using System.Collections;

// What the game's and the menu's sound players share: the music, and the effects muted by the player's
// sound and music settings.
public class AudioManagerBase : MonoBehaviour
{
    const float MUSIC_FADE_OUT_TIME = 1.0f;

    public AudioSource m_music;

    bool m_musicOn = true;

    // Mutes (0) or unmutes (1) all the sound effects
    public void SetSfxPlayerStatus(int status)
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
        {
            if (source != m_music)
            {
                source.mute = (0 == status);
            }
        }
    }

    // Mutes (0) or unmutes (1) the music; while it is off, PlayMusic does nothing
    public void SetMusicPlayerStatus(int status)
    {
        m_musicOn = (1 == status);
        m_music.mute = !m_musicOn;
    }

    public void PlayMusic()
    {
        if (m_musicOn)
        {
            PlayLooping(m_music);
        }
    }

    // Lowers the music to silence over MUSIC_FADE_OUT_TIME, then stops it
    public IEnumerator FadeOutMusic()
    {
        float startVolume = m_music.volume;
        float elapsedTime = 0.0f;

        while (elapsedTime < MUSIC_FADE_OUT_TIME)
        {
            elapsedTime += Time.deltaTime;
            m_music.volume = startVolume * (1.0f - elapsedTime / MUSIC_FADE_OUT_TIME);
            yield return null;
        }

        m_music.Stop();

        // back to its volume for the next PlayMusic
        m_music.volume = startVolume;
    }

    protected void PlayLooping(AudioSource source)
    {
        source.loop = true;
        source.Play();
    }
}
