/*
 * Plays the egg's sounds through the sound manager: the selected background track, a die sound,
 * and a cycle of four jump sounds. The cycle advances while jumps come quickly.
 */
using System;
using UnityEngine;

public class CEggSound : IDisposable
{
    int m_iJumpSoundIndex;
    float m_fLasTimeJump;
    public CEggSound()
    {
        m_iJumpSoundIndex = 0;
        m_fLasTimeJump = Time.time;
    }

    public void PreLoad()
    {
        Singleton<CSoundManager>.Instance.Preload(Constants.MUSIC_NAME_SOUND[Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected]);
        Singleton<CSoundManager>.Instance.Preload("01_jump01_short");
        Singleton<CSoundManager>.Instance.Preload("02_jump02_short");
        Singleton<CSoundManager>.Instance.Preload("03_jump03_short");
        Singleton<CSoundManager>.Instance.Preload("04_jump04_short");
        Singleton<CSoundManager>.Instance.Preload("05_die");
    }

    public void Dispose()
    {
        m_iJumpSoundIndex = 0;
        StopAll();
    }

    /// <summary>
    /// Jumps under 0.5 s apart step the index, slower ones restart at 1, and 5 wraps to 1. Jumps at
    /// 0, 0.3, 0.6, 0.9 and 1.2 s play sounds 1, 2, 3, 4 and 1. Switch and Spring characters play
    /// nothing and leave the timer unchanged.
    /// </summary>
    public void Jump()
    {
        CCharacter character = Singleton<CGamePlayController>.Instance.egg.m_CurCharacter;
        if(character.eType==eCharacterType.Switch||character.eType==eCharacterType.Spring)
        {
            return;
        }
        if (Time.time - m_fLasTimeJump < 0.5f)
        {
            m_iJumpSoundIndex++;
        }
        else
        {
            m_iJumpSoundIndex = 1;
        }
        if(m_iJumpSoundIndex==5)
        {
            m_iJumpSoundIndex = 1;
        }
        PlaySoundIndex(m_iJumpSoundIndex);
        m_fLasTimeJump = Time.time;
    }

    public void Broken()
    {
        Singleton<CSoundManager>.Instance.PlaySound("05_die");
    }

    public void PlayBGM()
    {
        Singleton<CSoundManager>.Instance.PlayMusic(Constants.MUSIC_NAME_SOUND[Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected]);
    }

    public void StopAll()
    {
        Singleton<CSoundManager>.Instance.StopAllSound();
        Singleton<CSoundManager>.Instance.StopAllMusic();
    }

    /// <summary>
    /// An index outside 1 to 4 plays nothing.
    /// </summary>
    void PlaySoundIndex(int index)
    {
        if (index == 1)
        {
            Singleton<CSoundManager>.Instance.PlaySound("01_jump01_short");
        }
        if (index == 2)
        {
            Singleton<CSoundManager>.Instance.PlaySound("02_jump02_short");
        }
        if (index == 3)
        {
            Singleton<CSoundManager>.Instance.PlaySound("03_jump03_short");
        }
        if (index == 4)
        {
            Singleton<CSoundManager>.Instance.PlaySound("04_jump04_short");
        }
    }
}
