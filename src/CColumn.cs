/*
 * Holds every character placed in one map column, keyed by floor, and answers the jump-target
 * queries the map manager makes. Loading goes through SetFuni, SetEnemy and SetGoal, which parse
 * stage strings, look up character rows in the CSV table, load the objects and store them in the
 * floor dictionary. Because the dictionary allows one character per floor, the setters and the
 * lookups share that rule. Start and ToggleFade drive fading on the funi characters only, and
 * Dispose unloads all of them.
 */
using System.Collections.Generic;
using CSV;
using UnityEngine;

public class CColumn : System.IDisposable
{
    /// <summary>
    /// Floor number to the character standing on it; floors are searched downward and never below
    /// 1.
    /// </summary>
    private Dictionary<int, CCharacter> m_Characters;
    /// <summary>
    /// Zero-based column index; stage data refers to columns one-based, so lookups into stage lists
    /// add 1.
    /// </summary>
    private int m_iComlumnIndex;

    public CColumn(int index)
    {
        m_iComlumnIndex = index;
        m_Characters = new Dictionary<int, CCharacter>();
    }

    public int iComlumnIndex
    {
        get { return m_iComlumnIndex; }
    }

    public void Dispose()
    {
        foreach (KeyValuePair<int, CCharacter> pair in m_Characters)
        {
            pair.Value.DestroyObject(eObjectDestroyType.UnloadAll);
        }

        m_Characters.Clear();
        m_Characters = null;
    }

    public void SetFuni(string characterList)
    {
        // Entries are separated by '~' and are either an id or "id*floor", e.g. "3~4*2" loads id 3
        // at its own floor and id 4 at floor 2.
        string[] characters = characterList.Split(new char[] { '~' });
        for (int i = 0; i < characters.Length; i++)
        {
            uint id;
            int floor = -1;

            string st = characters[i];
            if (st.Contains("*"))
            {
                var cut = st.Split(new char[] { '*' });
                id = uint.Parse(cut[0]);
                floor = int.Parse(cut[1]);
            }
            else
            {
                id = uint.Parse(st);
            }

            // An id of 0 marks an empty slot and loads nothing.
            if (id == 0)
            {
                continue;
            }

            CSVCharacter cs = CSVData<CSVCharacter>.dataMap[id];
            CFuni funi = new CFuni(cs, m_iComlumnIndex);
            if (floor >= 0)
            {
                funi.SetFloor(floor);
            }
            funi.LoadObject();
            CheckFuniFade(funi);
            // Keyed by the funi's final floor, so a second character on the same floor makes
            // Dictionary.Add throw.
            m_Characters.Add(funi.floor, funi);
        }
    }

    public void SetEnemy(string sEnemies)
    {
        if (string.IsNullOrEmpty(sEnemies))
        {
            return;
        }

        // Expects "id,floor", e.g. "12,3" places character 12 on floor 3.
        string[] data = sEnemies.Split(new char[] { ',' });
        CSVCharacter cs = CSVData<CSVCharacter>.dataMap[uint.Parse(data[0])];
        int floor = int.Parse(data[1]);
        CEnemy enemy = new CEnemy(cs, m_iComlumnIndex);
        enemy.SetFloor(floor);
        enemy.LoadObject();

        // An occupied floor keeps its existing character; the new enemy is logged with the
        // one-based column number and unloaded.
        if (m_Characters.ContainsKey(floor))
        {
            Debug.LogError("Exits " + (m_iComlumnIndex + 1));
            enemy.DestroyObject(eObjectDestroyType.UnloadAll);
        }
        else
        {
            m_Characters.Add(floor, enemy);
        }
    }

    public void SetGoal(eCharacterType eType, int iFloor)
    {
        // Each goal type maps to a fixed character id; the goal is also registered in
        // CMapManager.goals so play states can read its position.
        uint id = 0;
        switch (eType)
        {
            case eCharacterType.Goal_Easy:
                id = 5;
                break;
            case eCharacterType.Goal_Medium:
                id = 6;
                break;
            case eCharacterType.Goal_Hard:
                id = 7;
                break;
        }

        CSVCharacter cs = CSVData<CSVCharacter>.dataMap[id];
        CGoal goal = new CGoal(cs, m_iComlumnIndex);
        goal.SetFloor(iFloor);
        goal.LoadObject();
        m_Characters.Add(iFloor, goal);

        switch (eType)
        {
            case eCharacterType.Goal_Easy:
                Singleton<CMapManager>.Instance.goals[eStageClearType.Easy] = goal;
                break;
            case eCharacterType.Goal_Medium:
                Singleton<CMapManager>.Instance.goals[eStageClearType.Medium] = goal;
                break;
            case eCharacterType.Goal_Hard:
                Singleton<CMapManager>.Instance.goals[eStageClearType.Hard] = goal;
                break;
        }
    }

    /// <summary>
    /// Returns the character to land on when jumping from preFloor, or null if none qualifies.
    /// </summary>
    public CCharacter GetJumpCharacter(int preFloor, bool bNextColum)
    {
        CCharacter pCharacter = null;

        // In auto mode any non-enemy in the column is returned, whichever the dictionary
        // enumerates first, ignoring floor.
        if (Driver.Instance.auto)
        {
            foreach (var VARIABLE in m_Characters)
            {
                if (VARIABLE.Value.eType != eCharacterType.Enemy)
                {
                    return VARIABLE.Value;
                }
            }

            return null;
        }

        // For the column two ahead, floors are scanned from preFloor down to 1 and the first
        // jumpable one wins, e.g. preFloor 4 checks 4, 3, 2, 1.
        if (bNextColum)
        {
            for (int i = preFloor; i > 0; i--)
            {
                if (m_Characters.TryGetValue(i, out pCharacter))
                {
                    if (pCharacter.bCanJumpOn)
                    {
                        return pCharacter;
                    }
                }
            }
        }
        else
        {
            // For the next column a hard goal anywhere in it takes priority; otherwise only the
            // exact floor preFloor is accepted.
            foreach (var VARIABLE in m_Characters)
            {
                if (VARIABLE.Value.eType == eCharacterType.Goal_Hard)
                {
                    return VARIABLE.Value;
                }
            }

            if (m_Characters.TryGetValue(preFloor, out pCharacter))
            {
                if (pCharacter.bCanJumpOn)
                {
                    return pCharacter;
                }
            }
        }

        return null;
    }

    public void Start()
    {
        foreach (KeyValuePair<int, CCharacter> pair in m_Characters)
        {
            if (pair.Value is CFuni)
            {
                (pair.Value as CFuni).BeginFade();
            }
        }
    }

    public void ToggleFade()
    {
        foreach (KeyValuePair<int, CCharacter> pair in m_Characters)
        {
            if (pair.Value is CFuni)
            {
                (pair.Value as CFuni).ToogleFade();
            }
        }
    }

    /// <summary>
    /// Landing choice for a default move: a hard goal wins even in auto mode, then the auto-mode
    /// rule, then a downward scan from preFloor for a jumpable character.
    /// </summary>
    public CCharacter GetDefaultCharacter(int preFloor)
    {
        foreach (KeyValuePair<int, CCharacter> pair in m_Characters)
        {
            if (pair.Value.eType == eCharacterType.Goal_Hard)
            {
                return pair.Value;
            }
        }
        
        if (Driver.Instance.auto)
        {
            foreach (var VARIABLE in m_Characters)
            {
                if (VARIABLE.Value.eType != eCharacterType.Enemy)
                {
                    return VARIABLE.Value;
                }
            }

            return null;
        }
        
        CCharacter pCharacter = null;
        for (int i = preFloor; i > 0; i--)
        {
            
            if (m_Characters.TryGetValue(i, out pCharacter))
            {
                if (pCharacter.bCanJumpOn)
                {
                    return pCharacter;
                }
            }
        }

        return null;
    }

    public CCharacter GetCharacter(int floor)
    {
        CCharacter pCharacter;

        if (m_Characters.TryGetValue(floor, out pCharacter))
        {
            return pCharacter;
        }

        return null;
    }

    /// <summary>
    /// Starts one floor below the given one and returns the first occupied floor, jumpable or not;
    /// floor 1 or lower yields null.
    /// </summary>
    public CCharacter GetCharacterBelow(int floor)
    {
        CCharacter pCharacter = null;
        for (int i = floor - 1; i > 0; i--)
        {
            if (m_Characters.TryGetValue(i, out pCharacter))
            {
                return pCharacter;
            }
        }

        return null;
    }

    public CCharacter GetCharacter(eCharacterType type)
    {
        foreach (KeyValuePair<int, CCharacter> pair in m_Characters)
        {
            if (pair.Value.eType == type)
            {
                return pair.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// The stage fade list is keyed by one-based column; a value equal to the funi's floor fades
    /// that funi, and -1 fades every funi in the column.
    /// </summary>
    void CheckFuniFade(CFuni funi)
    {
        int fadePos = -2;

        if (Singleton<CStageManager>.Instance.curStage.FuniFadeList.TryGetValue(m_iComlumnIndex + 1, out fadePos))
        {
            if ((funi.floor == fadePos) || (fadePos == -1))
            {
                funi.SetFade();
            }
        }
    }
}
