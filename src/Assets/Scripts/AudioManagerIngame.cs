/*
 * Plays the game scene's sounds through AudioSources assigned to its fields, and other scripts
 * reach it through the static Instance set in Awake. Looping effects start through the base's
 * PlayLooping and stop singly or together, and one-shot effects just call Play. The collectable
 * and charge-voice players pick a source by number code. Two effects come late: the charge
 * explosion as a coroutine the caller has to start, and the insulator laugh through Invoke by
 * method name. Muting and music handling come from AudioManagerBase.
 */
using UnityEngine;
using System.Collections;

// The game scene's sound player: one AudioSource per sound effect and one for the music,
// muted by the player's sound and music settings.
public class AudioManagerIngame : AudioManagerBase
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken; with several instances, the
    /// last one to wake wins.
    /// </summary>
    public static AudioManagerIngame Instance { get; private set; }

    // looping effects
    public AudioSource m_cableLooping;
    public AudioSource m_chargerLooping;

    // one-shot effects
    public AudioSource m_btnClick;
    public AudioSource m_curtainSlide;
    public AudioSource m_balloonBurst;
    public AudioSource m_batteryTap;
    public AudioSource m_cableBreak;
    public AudioSource m_cageOpen;
    public AudioSource m_chargeExplode;
    public AudioSource m_chargeVoiceRed;
    public AudioSource m_chargeVoiceBlue;
    public AudioSource m_coinReward;
    public AudioSource m_collectableStar;
    public AudioSource m_collectableCoin;
    public AudioSource m_collectableMemento;
    public AudioSource m_collectableVolts;
    public AudioSource m_conductorTeleport;
    public AudioSource m_gameWon;
    public AudioSource m_insulatorAngry;
    public AudioSource m_insulatorKill;
    public AudioSource m_insulatorLaugh;
    public AudioSource m_insulatorSurprise;
    public AudioSource m_loneChargeAttract;
    public AudioSource m_loneChargeRepel;
    public AudioSource m_nodeDisconnect;
    public AudioSource m_portalEntry;
    public AudioSource m_psychoMovement;
    public AudioSource m_semiconductorSuction;
    public AudioSource m_starEntry;
    public AudioSource m_timeUp;
    public AudioSource m_timerTick;
    public AudioSource m_trophyWin;
    public AudioSource m_victoryTune;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sets loop before Play, so the cable sound repeats until StopCableLooping or
    /// StopLoopingAudioSources. Unlike PlayMusic, it checks no setting; a muted source plays
    /// silently.
    /// </summary>
    public void PlayCableLooping()
    {
        PlayLooping(m_cableLooping);
    }

    public void StopCableLooping()
    {
        m_cableLooping.Stop();
    }

    public void PlayChargerLooping()
    {
        PlayLooping(m_chargerLooping);
    }

    public void StopChargerLooping()
    {
        m_chargerLooping.Stop();
    }

    /// <summary>
    /// Stops both looping effects together; the one-shot effects and the music carry on.
    /// </summary>
    public void StopLoopingAudioSources()
    {
        m_cableLooping.Stop();
        m_chargerLooping.Stop();
    }

    // 1 star, 2 coin, 3 memento, 4 volts
    public void PlayCollectable(int type)
    {
        // Codes outside 1 to 4, such as 0, play nothing and raise no error.
        if (1 == type)
        {
            m_collectableStar.Play();
        }
        else if (2 == type)
        {
            m_collectableCoin.Play();
        }
        else if (3 == type)
        {
            m_collectableMemento.Play();
        }
        else if (4 == type)
        {
            m_collectableVolts.Play();
        }
    }

    // 1 red, 2 blue
    public void PlayChargeVoice(int color)
    {
        // Any colour code other than these two plays nothing.
        if (1 == color)
        {
            m_chargeVoiceRed.Play();
        }
        else if (2 == color)
        {
            m_chargeVoiceBlue.Play();
        }
    }

    /// <summary>
    /// A coroutine: nothing happens until the caller passes it to StartCoroutine. It then waits
    /// delay seconds of scaled game time before the explosion sound, so a time scale of zero holds
    /// it back.
    /// </summary>
    public IEnumerator PlayChargeExplode(float delay)
    {
        yield return new WaitForSeconds(delay);

        m_chargeExplode.Play();
    }

    /// <summary>
    /// Invoke finds PlayInsulatorLaugh by its name, so renaming that method would silently stop the
    /// laugh; delay is in seconds.
    /// </summary>
    public void PlayInsulatorLaughDelayed(float delay)
    {
        Invoke("PlayInsulatorLaugh", delay);
    }

    void PlayInsulatorLaugh()
    {
        m_insulatorLaugh.Play();
    }

    /// <summary>
    /// This and the one-shot players below just call Play; replaying a source that is still
    /// sounding restarts its clip rather than overlapping it.
    /// </summary>
    public void PlayBtnClick()
    {
        m_btnClick.Play();
    }

    public void PlayCurtainSlide()
    {
        m_curtainSlide.Play();
    }

    public void PlayBalloonBurst()
    {
        m_balloonBurst.Play();
    }

    public void PlayBatteryTap()
    {
        m_batteryTap.Play();
    }

    public void PlayCableBreak()
    {
        m_cableBreak.Play();
    }

    public void PlayCageOpen()
    {
        m_cageOpen.Play();
    }

    public void PlayCoinReward()
    {
        m_coinReward.Play();
    }

    public void PlayConductorTeleport()
    {
        m_conductorTeleport.Play();
    }

    public void PlayGameWon()
    {
        m_gameWon.Play();
    }

    public void PlayInsulatorAngry()
    {
        m_insulatorAngry.Play();
    }

    public void PlayInsulatorKill()
    {
        m_insulatorKill.Play();
    }

    public void PlayInsulatorSurprise()
    {
        m_insulatorSurprise.Play();
    }

    public void PlayLoneChargeAttract()
    {
        m_loneChargeAttract.Play();
    }

    public void PlayLoneChargeRepel()
    {
        m_loneChargeRepel.Play();
    }

    public void PlayNodeDisconnect()
    {
        m_nodeDisconnect.Play();
    }

    public void PlayPortalEntry()
    {
        m_portalEntry.Play();
    }

    public void PlayPsychoMovement()
    {
        m_psychoMovement.Play();
    }

    public void PlaySemiconductorSuction()
    {
        m_semiconductorSuction.Play();
    }

    public void PlayStarEntry()
    {
        m_starEntry.Play();
    }

    public void PlayTimeUp()
    {
        m_timeUp.Play();
    }

    public void PlayTimerTick()
    {
        m_timerTick.Play();
    }

    public void PlayTrophyWin()
    {
        m_trophyWin.Play();
    }

    public void PlayVictoryTune()
    {
        m_victoryTune.Play();
    }
}
