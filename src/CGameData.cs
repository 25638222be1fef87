/*
 * Keeps per-player progress: a stage record per stage ID, unlock and selection values, coins, a
 * tutorial flag and owned music. Stage records round-trip through one string with an
 * "id,funi,challenge,clearType|" entry per stage. StagePlayedToString builds that string, and
 * InitStagePlayed parses it with CStageData.Init. Owned music round-trips as a comma list through
 * GetMusicOwn and LoadMusicOwn. CreateFirst seeds a new player, and BuyMusic saves through
 * CPlayerData at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameData 
{
	/// <summary>
	/// Stage records keyed by stage ID; every method here that stores a record uses the record's
	/// own iStageID as the key.
	/// </summary>
	Dictionary<uint, CStageData> m_stagePlayed;
	
	public uint iLastStageSelected
	{
		get;
		set;
	}
	public uint iStageUnlocked
	{
		get;
		set;
	}
	public bool bFirstPlayTutorial
	{
		get;
		set;
	}
		
	public int iCoin
	{
		get;
		set;
	}
	
	public CGameMusicData musicData;

	public CGameData()
	{
		musicData = new CGameMusicData ();
		m_stagePlayed = new Dictionary<uint, CStageData>();
	}

	public void CreateFirst()
	{
		musicData.CreateFirst ();
		m_stagePlayed [3] = new CStageData { iStageID = 3 };
		m_stagePlayed [4] = new CStageData { iStageID = 4 };
	} 
	#region stage
	public void AddNewStage(uint stageID)
	{
		m_stagePlayed[stageID] = new CStageData{ iStageID = stageID};
	}
	
	/// <summary>
	/// Returns null for a stage with no record, since TryGetValue leaves the out value at its
	/// default.
	/// </summary>
	public CStageData GetStage(uint stageID)
	{
		CStageData stageData;
		m_stagePlayed.TryGetValue(stageID, out stageData);
		return stageData;
	}
		
	public void SetStage(CStageData stage)
	{
		m_stagePlayed[stage.iStageID] = stage;
	}
	
	public string StagePlayedToString()
	{
		string str = string.Empty;
		// Every entry ends with '|'; for example, stage 3 with 5 funi, challenge 0 and clear type
		// 2 gives "3,5,0,2|".
		foreach(var s in m_stagePlayed)
			str += string.Format("{0},{1},{2},{3}|", s.Value.iStageID, s.Value.iFuniCollected, s.Value.iChallenge, (int)s.Value.eMaxClearType);
		return str;
	}
	
	public void InitStagePlayed(string s)
	{
		// Replaces all records. A trailing '|' yields an empty last piece, which the check below
		// skips, and a repeated ID keeps the later entry.
		m_stagePlayed = new Dictionary<uint, CStageData>();
		
		var split = s.Split('|');
		for(int i = 0; i < split.Length; i++)
		{
			string s1 = split[i].Trim();
			if(!string.IsNullOrEmpty(s1))
			{
				var stage = new CStageData();
				stage.Init(s1);
				m_stagePlayed[stage.iStageID] = stage;
			}
		}
	}
	#endregion
}

public class CStageData
{
	public CStageData()
	{
		iStageID = 0;
		iFuniCollected = 0;
		eMaxClearType = eStageClearType.None;
		iChallenge = 0;
	}
		
	public uint iStageID
	{
		get;
		set;
	}
		
	public int iFuniCollected
	{
		get;
		set;
	}

	public int iChallenge
	{
		get;
		set;
	}
	
	public eStageClearType eMaxClearType
	{
		get;
		set;
	}

	/// <summary>
	/// True only at exactly 10 funi collected.
	/// </summary>
	public bool isClear()
	{
		return iFuniCollected == 10;
	}
	public void Init(string s)
	{
		// Needs four comma fields. A missing field throws IndexOutOfRangeException, and a
		// non-numeric one throws FormatException.
		var split = s.Split(',');
		iStageID = uint.Parse(split[0]);
		iFuniCollected = int.Parse(split[1]);
		iChallenge = int.Parse(split[2]);
		eMaxClearType = (eStageClearType)int.Parse(split[3]);
	}
}

public class CGameMusicData
{
	public int iMusicSlected;
	public List<int> listMusicOwn;
	public CGameMusicData()
	{
		iMusicSlected = 0;
		listMusicOwn = new List<int>();
	}

	public void CreateFirst()
	{
		iMusicSlected = 0;
		listMusicOwn.Add (0);
		listMusicOwn.Add (1);
		listMusicOwn.Add (2);
	}
	public string GetMusicOwn()
	{
		string s = string.Empty;
		// Joins with commas and no trailing comma, so [0,1,2] gives "0,1,2".
		for (int i=0; i<listMusicOwn.Count-1; i++) 
		{
			s = s + listMusicOwn [i] + ",";
		}
		s = s + listMusicOwn [listMusicOwn.Count-1];
		return s;
	}
	
	public void LoadMusicOwn(string s)
	{
		// Adds to whatever the list already holds rather than replacing it.
		string[] musics = s.Split (',');
		for (int i=0; i<musics.Length; i++) 
		{
			listMusicOwn.Add(int.Parse(musics[i]));
		}
	}
	
	public void BuyMusic(int index)
	{
		// Marks the track owned and selected, then saves the whole player state through
		// CPlayerData.
		listMusicOwn.Add (index);
		iMusicSlected = index;
		CPlayerData.Instance.SaveData ();
	}
}
