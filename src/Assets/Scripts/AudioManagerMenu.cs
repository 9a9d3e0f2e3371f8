/*
 * Plays the menu scene's sounds through AudioSources assigned to its fields, and other scripts
 * reach it through the static Instance set in Awake. The spin wheel sound loops through the base's
 * PlayLooping while its volume is changed from outside. The other effects play once, and the
 * charge voice is picked by colour code.
 */
using UnityEngine;
using System.Collections;

// The menu scene's sound player: one AudioSource per sound effect and one for the music,
// muted by the player's sound and music settings.
public class AudioManagerMenu : AudioManagerBase
{
    /// <summary>
    /// Null until Awake runs; with several instances, the last one to wake wins.
    /// </summary>
    public static AudioManagerMenu Instance { get; private set; }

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

    void Awake()
    {
        Instance = this;
    }

    public void PlaySpinWheel()
    {
        PlayLooping(m_spinWheel);
    }

    // 0 silent .. 1 full
    public void SetSpinWheelVolume(float volume)
    {
        // Nothing here restores the volume, so a later PlaySpinWheel plays at the last value set,
        // such as 0.2 after a fade.
        m_spinWheel.volume = volume;
    }

    // 1 red, 2 blue
    public void PlayChargeVoice(int color)
    {
        // Any other colour value plays nothing.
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
}
