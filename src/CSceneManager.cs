/*
 * The game's scene switching. LoadScene makes the controller of the type through SceneFactory
 * (which disposes the current one) and starts it with the id of the map row of that type.
 * LoadNextSceneAfterInit opens the tutorial stage while the player has not finished the
 * first-play tutorial, Home otherwise.
 */
using CSV;
using SceneFrameWork;
using UnityEngine;

public class CSceneManager : ISceneManager
{
    // The stage the setting's tutorial button replays.
    public const uint TUTORIAL_STAGE = 3;

    public void LoadScene(eSceneType type)
    {
        SceneController scene = null;
        switch (type)
        {
            case eSceneType.HOME:
                scene = SceneFactory.Create<CHomeSceneController>();
                break;
            case eSceneType.GAME:
                scene = SceneFactory.Create<CGameSceneController>();
                break;
        }

        if (scene == null)
        {
            Debug.LogError("LoadScene: no scene of type " + type);
            return;
        }

        scene.Init(GetMapID(type));
    }

    public void LoadNextSceneAfterInit()
    {
        Singleton<CGameManager>.Instance.OnInitSceneCompleted();

        if (Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial)
        {
            Singleton<CStageManager>.Instance.SetStage(TUTORIAL_STAGE);
            LoadScene(eSceneType.GAME);
        }
        else
        {
            LoadScene(eSceneType.HOME);
        }
    }

    /// <summary>
    /// The id of the first map row whose type is the given one.
    /// </summary>
    private uint GetMapID(eSceneType type)
    {
        foreach (CSVMap map in CSVData<CSVMap>.dataMap.Values)
        {
            if (map.eType == type)
            {
                return map.id;
            }
        }
        Debug.LogError("No map row of scene type " + type);
        return 0;
    }
}
