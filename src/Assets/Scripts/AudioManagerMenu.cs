using UnityEngine;
using System.Collections;

// The menu scene's sound player: one AudioSource per sound effect and one for the music,
// muted by the player's sound and music settings.
public class AudioManagerMenu : MonoBehaviour
{
    const float MUSIC_FADE_OUT_TIME = 1.0f;

    public static AudioManagerMenu Instance { get; private set; }

    public AudioSource m_music;

    // looping effect, faded by SetSpinWheelVolume while the wheel slows down
    public AudioSource m_spinWheel;

    // one-shot effects
    public AudioSource m_btnClick;
    public AudioSource m_chargeVoiceRed;
    public AudioSource m_chargeVoiceBlue;
    public AudioSource m_curtainSlide;
    public AudioSource m_levelUnlock;
    public AudioSource m_locationUnlock;
    public AudioSource m_memento;
    public AudioSource m_popupWindow;
    public AudioSource m_spinBtnClick;
    public AudioSource m_spinwheelCoin;
    public AudioSource m_spinwheelEntry;
    public AudioSource m_spinwheelVoltage;

    bool m_musicOn = true;

    void Awake()
    {
        Instance = this;
    }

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

    public void PlaySpinWheel()
    {
        PlayLooping(m_spinWheel);
    }

    // 0 silent .. 1 full
    public void SetSpinWheelVolume(float volume)
    {
        m_spinWheel.volume = volume;
    }

    // 1 red, 2 blue
    public void PlayChargeVoice(int color)
    {
        if (1 == color)
        {
            m_chargeVoiceRed.Play();
        }
        else if (2 == color)
        {
            m_chargeVoiceBlue.Play();
        }
    }

    public void PlayBtnClick()
    {
        m_btnClick.Play();
    }

    public void PlayCurtainSlide()
    {
        m_curtainSlide.Play();
    }

    public void PlayLevelUnlock()
    {
        m_levelUnlock.Play();
    }

    public void PlayLocationUnlock()
    {
        m_locationUnlock.Play();
    }

    public void PlayMemento()
    {
        m_memento.Play();
    }

    public void PlayPopupWindow()
    {
        m_popupWindow.Play();
    }

    public void PlaySpinBtnClick()
    {
        m_spinBtnClick.Play();
    }

    public void PlaySpinwheelCoin()
    {
        m_spinwheelCoin.Play();
    }

    public void PlaySpinwheelEntry()
    {
        m_spinwheelEntry.Play();
    }

    public void PlaySpinwheelVoltage()
    {
        m_spinwheelVoltage.Play();
    }

    void PlayLooping(AudioSource source)
    {
        source.loop = true;
        source.Play();
    }
}
