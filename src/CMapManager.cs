using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds and queries the stage map: columns of characters, background, ground, start marker, goals
/// and coins, all created from the current stage's CSV row. Init must run before LoadStage, and
/// LoadStage before ClearAll, since ClearAll uses the coin list that LoadStage creates and nulls
/// the column list, so Init is needed again for the next load. The jump queries walk from a
/// character to the next suitable landing target using the column lookups. Stage data numbers
/// columns from 1 while m_Columns is zero-based, and the public getters differ in which form they
/// take.
/// </summary>
public class CMapManager : Singleton<CMapManager>
{
    /// <summary>
    /// Filled by CColumn.SetGoal as goals are loaded, keyed by the clear tier they award.
    /// </summary>
    public Dictionary<eStageClearType, CGoal> goals;
    private List<CColumn> m_Columns;
    private List<CCoin> m_CoinList;
    private CBackgroundManager m_BackgroundManager;
    private CGround m_Ground;
    private CStart m_Start;
    private int m_iCurColumn;
    /// <summary>
    /// Makes Start run its per-column setup at most once between Init calls.
    /// </summary>
    private bool hasStart;

    public void Init()
    {
        m_Columns = new List<CColumn>();
        m_BackgroundManager = new CBackgroundManager();
        m_Ground = new CGround();
        m_Start = new CStart();
        m_iCurColumn = 0;
        goals = new Dictionary<eStageClearType, CGoal>();
        hasStart = false;
    }

    public void ClearAll()
    {
        foreach (var colume in m_Columns)
        {
            colume.Dispose();
        }

        m_Columns.Clear();
        m_Columns = null;

        m_Ground.DestroyObject(eObjectDestroyType.UnloadAll);
        m_Start.DestroyObject(eObjectDestroyType.UnloadAll);
        m_BackgroundManager.Dispose();
        m_CoinList.ForEach(c => c.DestroyObject(eObjectDestroyType.UnloadAll));
    }

    public void Start()
    {
        if (hasStart) return;
        hasStart = true;

        foreach (var colume in m_Columns)
        {
            colume.Start();
        }
    }

    public void ToogleFade()
    {
        foreach (var colume in m_Columns)
        {
            colume.ToggleFade();
        }
    }

    public void LoadStage()
    {
        int iLength = Singleton<CStageManager>.Instance.curStage.iLength;
        // Each ','-separated entry is the '~' list for one column; columns past the end of the
        // list get no funi.
        string[] funiStrings = GetCharacterList(Singleton<CStageManager>.Instance.curStage.sCharacterList, ',');
        var enemies = GetEnemyDict(Singleton<CStageManager>.Instance.curStage.sEnemyList, '~');

        // Creates iLength + 1 columns, indices 0 through iLength, e.g. iLength 10 gives 11
        // columns.
        for (int iColum = 0; iColum <= iLength; iColum++)
        {
            //Initialize empty columns list for load
            CColumn column = new CColumn(iColum);

            //Initialize funi characters for this column
            if (iColum < funiStrings.Length)
            {
                column.SetFuni(funiStrings[iColum]);
            }

            //Initialize enemy for load
            string enemy = GetEnemy(enemies, iColum + 1);
            column.SetEnemy(enemy);

            //Initialize goal for load
            SetGoal(column);

            m_Columns.Add(column);
        }

        // The background and ground extend half a column past the last column.
        float fSize = iLength * Constants.DISTANCE_FUNI +
                      Constants.DISTANCE_FUNI / 2;
        m_BackgroundManager.Create(fSize);
        m_Ground.Create(fSize);

        m_Start.SetTranform(Singleton<CStageManager>.Instance.curStage.vStartPos, Quaternion.identity);
        m_Start.LoadObject();
        CreateCoin();
    }

    /// <summary>
    /// Null means the start of the map, column 0 at floor 3; a spring returns itself. The next
    /// column must exist, since it is indexed without a bounds check.
    /// </summary>
    public CCharacter GetNextDefultChacter(CCharacter character)
    {
        int comlumn = 0;
        int floor = 3;

        if (character != null)
        {
            if (character.eType == eCharacterType.Spring)
            {
                return character;
            }

            comlumn = character.iComlumnIndex + 1;
            floor = character.floor;
        }

        CCharacter c = m_Columns[comlumn].GetDefaultCharacter(floor);
        // In auto mode a failed default lookup falls back to the jump search.
        if (c == null && (Driver.Instance.auto))
        {
            c = GetNextJumpChacter(character);
        }
        return c;
    }

    public CCharacter GetNextJumpChacter(CCharacter character)
    {
        int comlumn = 0;
        int floor = 3;

        //Nẩy từ hũ
        if (character != null && character.eType == eCharacterType.Spring)
        {
            // A spring launches to the next column, landing on the highest occupied floor at or
            // below its floor + 1, e.g. floor 3 searches 4, 3, 2, 1.
            if (character.iComlumnIndex < (m_Columns.Count) - 1)
            {
                return m_Columns[character.iComlumnIndex + 1].GetCharacterBelow(character.floor + 2);
            }
            else
            {
                return null;
            }
        }
        

        if (character != null)
        {
            comlumn = character.iComlumnIndex + 1;
            // A normal jump first tries one floor higher in the next column.
            floor = character.floor + 1;
        }

        CCharacter c = comlumn < m_Columns.Count ? m_Columns[comlumn].GetJumpCharacter(floor, false) : null;
        if (c == null)
        {
            // If that fails, the column two ahead is scanned downward from the same floor, and the
            // camera jump is triggered whether or not a target is found.
            if (character != null && character.iComlumnIndex + 2 < m_Columns.Count)
            {
                comlumn = character.iComlumnIndex + 2;
                floor = character.floor;
                c = m_Columns[comlumn].GetJumpCharacter(floor, true);
                Singleton<CGamePlayController>.Instance.camera.Jump();
            }
        }
        return c;
    }

    public void LoadDynamic()
    {
        // Each entry's key is a one-based column whose Switch character receives the listed funis,
        // each given as "column*floor" or as a column whose Character-type funi is used.
        foreach (var data in Singleton<CStageManager>.Instance.curStage.dynamicList)
        {
            CFuni funi = (CFuni) GetCharacter(data.Key, eCharacterType.Switch);
            List<CFuni> dynamic = new List<CFuni>();

            CFuni temp;
            foreach (var VARIABLE in data.Value)
            {
                if (VARIABLE.Contains("*"))
                {
                    var cut = VARIABLE.Split(new char[] { '*' });
                    temp = (CFuni) GetCharacter(int.Parse(cut[0]), int.Parse(cut[1]));
                    // Each dynamic funi is hidden before being handed to the switch.
                    temp.HideAndUp();
                    dynamic.Add(temp);
                }
                else
                {
                    temp = (CFuni) GetCharacter(int.Parse(VARIABLE), eCharacterType.Character);
                    temp.HideAndUp();
                    dynamic.Add(temp);
                }
            }

            funi.AddDynamic(dynamic);
        }
    }

    public Vector3 GetEndPos()
    {
        // The end lies one column past the last, e.g. iLength 10 gives x = 11 × DISTANCE_FUNI.
        return new Vector3(
            (Singleton<CStageManager>.Instance.curStage.iLength + 1) * Constants.DISTANCE_FUNI, 0, 0);
    }

    public CGoal GetGoal(eStageClearType type)
    {
        CGoal c;
        goals.TryGetValue(type, out c);

        return c;
    }

    /// <summary>
    /// Takes a one-based column number.
    /// </summary>
    public CCharacter GetCharacter(int columnReal, int floor)
    {
        return m_Columns[columnReal-1].GetCharacter(floor);
    }

    public CCharacter GetCharacter(int columnReal, eCharacterType type)
    {
        return m_Columns[columnReal-1].GetCharacter(type);
    }
    
    /// <summary>
    /// Unlike the getters above, this takes a zero-based column index.
    /// </summary>
    public CCharacter GetCharacterBelow(int column, int floor)
    {
        return m_Columns[column].GetCharacterBelow(floor);
    }

    string[] GetCharacterList(string s, char separator)
    {
        // Quotes are stripped before splitting.
        s = s.Replace("\"", string.Empty).Trim();
        return s.Split(separator);
    }
    
    Dictionary<int,string> GetEnemyDict(string s, char separator)
    {
        Dictionary<int, string> dicCharacter = new Dictionary<int, string>();
        // An empty string or "0" means the stage has no enemies.
        if (string.IsNullOrEmpty(s) || s == "0")
        {
            return dicCharacter;
        }

        s = s.Replace("\"", string.Empty).Trim();
        string[] characters =  s.Split(separator);

        foreach (var c in characters)
        {
            // Entries are "column:enemy", e.g. "3:12,4~7:15,2" maps column 3 to "12,4" and column
            // 7 to "15,2"; entries without ':' are skipped and a repeated column keeps the last
            // value.
            string[] cut = c.Split(':');
            if (cut.Length > 1)
            {
                var key = int.Parse(cut[0]);
                string value = cut[1].Trim();
                dicCharacter[key] = value;
            }
        }

        return dicCharacter;
    }

    string GetEnemy(Dictionary<int, string> data, int index)
    {
        // A column with no entry yields an empty string, which SetEnemy treats as no enemy.
        string enemy = string.Empty;
        if (data.TryGetValue(index, out enemy))
        {
            return enemy;
        }
        else
        {
            return enemy;
        }
    }

    void SetGoal(CColumn c)
    {
        // Each goal list holds the one-based column and the floor; lists shorter than two entries
        // place no goal.
        if (Singleton<CStageManager>.Instance.curStage.goalEasy.Count > 1)
        {
            if (c.iComlumnIndex + 1 == Singleton<CStageManager>.Instance.curStage.goalEasy[0])
            {
                c.SetGoal(eCharacterType.Goal_Easy, Singleton<CStageManager>.Instance.curStage.goalEasy[1]);
            }
        }

        if (Singleton<CStageManager>.Instance.curStage.goalMedium.Count > 1)
        {
            if (c.iComlumnIndex + 1 == Singleton<CStageManager>.Instance.curStage.goalMedium[0])
            {
                c.SetGoal(eCharacterType.Goal_Medium, Singleton<CStageManager>.Instance.curStage.goalMedium[1]);
            }
        }
        
        if (Singleton<CStageManager>.Instance.curStage.goalHard.Count > 1)
        {
            if (c.iComlumnIndex + 1 == Singleton<CStageManager>.Instance.curStage.goalHard[0])
            {
                c.SetGoal(eCharacterType.Goal_Hard, Singleton<CStageManager>.Instance.curStage.goalHard[1]);
            }
        }
    }

    void CreateCoin()
    {
        m_CoinList = new List<CCoin>();
        foreach (var VARIABLE in Singleton<CStageManager>.Instance.curStage.coinList)
        {
            // Coin list keys are one-based columns and values are floors; each coin is attached to
            // the funi found there.
            CFuni f = (CFuni) GetCharacter(VARIABLE.Key, VARIABLE.Value);
            CCoin c = new CCoin();
            f.AddCoin(c);
            m_CoinList.Add(c);
        }
    }
}
