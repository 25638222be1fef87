/*
 * Holds the stage being played and the per-run counters, and updates the saved progress record.
 * SetStage must run first to select the CSV row and player record that the other methods read;
 * Replay resets the run counters, and AddFuni applies rewards, marking clears and unlocking the
 * next stage.
 */
using CSV;

public class CStageManager : Singleton<CStageManager>
{
    public float fPecent;
    public eStageClearType curStageType;

    private CSVStages m_CurStage;

    public CSVStages curStage
    {
        get { return m_CurStage; }
    }

    public CStageData playingStageData{get; protected set;}

    public int iCoinCollect;

    public void SetStage(uint id)
    {
        m_CurStage = CSVData<CSVStages>.dataMap[id];
        playingStageData = Singleton<CPlayerData>.Instance.gameData.GetStage(id);
        // The selected stage id is also recorded in the world state.
        Singleton<CWorld>.Instance.iLastStageIndexSlected = (int) id;
    }
    
    public void Replay()
    {
        fPecent = 0;
        iCoinCollect = 0;
        curStageType = eStageClearType.Easy;
    }
    
    public void ChallengeThisStage()
    {
        playingStageData.iChallenge++;
        Singleton<CPlayerData>.Instance.SaveData();
    }
    
    public void AddFuni(int count)
    {
        bool alreadyFinish = false;

        // Clear status is taken before adding, so a stage already cleared is not reported as newly
        // cleared.
        if (playingStageData.isClear())
        {
            alreadyFinish = true;
        }
                
        playingStageData.iFuniCollected += count;

        // The funi count is capped at 10, e.g. 7 plus 5 is stored as 10, and reaching the cap
        // counts as a clear.
        if (playingStageData.iFuniCollected >= 10)
        {
            playingStageData.iFuniCollected = 10;
            if (!alreadyFinish)
                Singleton<CWorld>.Instance.iStageClear = (int)curStage.id;
            
            //unlock next stage
            var nextStage = Singleton<CPlayerData>.Instance.gameData.GetStage(curStage.id + 1);
            // The next stage gets a new record only if none exists, so unlocking happens once.
            if (nextStage == null)
            {
                nextStage = new CStageData();
                nextStage.iStageID = curStage.id + 1;
                Singleton<CPlayerData>.Instance.gameData.SetStage(nextStage);
                Singleton<CWorld>.Instance.iUnlockStage = (int) nextStage.iStageID;
                UnityEngine.Debug.Log("Unlock stage " + Singleton<CWorld>.Instance.iUnlockStage);
            }
        }
        
        // Player data is saved after every call, whether or not the cap was reached.
        Singleton<CPlayerData>.Instance.SaveData();
    }
}
