/*
 * The world state that lives across scenes: the named objects loaded into the current scene
 * (BaseObject registers them; Clear forgets them on every scene change), the stage last selected,
 * the stage results Home still has to show (medal, unlock, clear; -1 or 0 when none, Home resets
 * them after playing the effect), whether the game scene is being left, and the player's language.
 */
using System.Collections.Generic;

public class CWorld : Singleton<CWorld>
{
    // The language setting of the player's local settings; English until they are made.
    public static eLanguageType eLanguage
    {
        get
        {
            CPlayerData.CLocalSetting setting = Singleton<CPlayerData>.Instance.localSetting;
            return setting == null ? eLanguageType.English : setting.eLanguage;
        }
    }

    // The first card of Home's stage list (stage 4) until a stage is chosen.
    private const int FIRST_HOME_STAGE = 4;

    private Dictionary<string, BaseObject> m_Objects = new Dictionary<string, BaseObject>();

    public bool bExiting;
    public int iLastStageIndexSlected = FIRST_HOME_STAGE;
    public int iLastStageHaveMedal = -1;
    public int iUnlockStage = -1;
    public int iStageClear = -1;

    public void Init()
    {
        m_Objects.Clear();
        bExiting = false;
        iLastStageIndexSlected = FIRST_HOME_STAGE;
        iLastStageHaveMedal = -1;
        iUnlockStage = -1;
        iStageClear = -1;
    }

    public void EnterWorld(string name, BaseObject obj)
    {
        m_Objects[name] = obj;
    }

    public void Clear()
    {
        m_Objects.Clear();
    }

    public void Dispose()
    {
        Clear();
        bExiting = false;
    }
}
