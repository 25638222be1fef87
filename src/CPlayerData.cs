/*
 * Singleton holding the player's identity, game progress and device-local settings. Init must run
 * first: it creates the data objects and the PlayerPrefs-backed storage, and SaveData does nothing
 * without that storage. LoadData either builds defaults for a first login and saves them, or reads
 * saved data back through the storage and PlayerPrefs. The storage calls LoadDataCompleted and
 * SaveDataCompleted to raise the public callbacks. Settings changes are written to PlayerPrefs at
 * once.
 */
using System;
using UnityEngine;

public class CPlayerData : Singleton<CPlayerData>
{
    public string sUserID
    {
        get; set;
    }

	public eAccountType eAccountType
	{
		get; set;
	}

	public eDeviceType eDeviceType
	{
		get; set;
	}
    
    public string sToken
    {
        get; set;
    }

    public CGameData gameData
    {
        get; set;
    }

	public CLocalSetting localSetting
	{
		get;set;
	}
    public Action OnLoadDataCompleted;

    public Action OnSaveDataCompleted;
	
    private IBaseStorage m_Storage;
    
    public void Init()
    {
		localSetting = new CLocalSetting ();
        gameData = new CGameData();

		m_Storage = new CLocalStorage();
	}
    
    public void LoadData()
    {
        if (IsFirstLogin())
        {
			Create();
			SaveData();
		}
        else
		{
            // Handlers of OnLoadDataCompleted run inside this call, before LoadLocalSetting reads
            // the settings.
            m_Storage.LoadData();
			LoadLocalSetting();
        }
    }

    public void SaveData()
    {
        if (m_Storage == null)
            return;

        m_Storage.SaveData();
		SaveLocalSetting ();
    }

    public void LoadDataCompleted()
    {
		if (OnLoadDataCompleted != null)
			OnLoadDataCompleted();
    }

    public void SaveDataCompleted()
    {
		if (OnSaveDataCompleted != null)
			OnSaveDataCompleted();
    }

    public bool IsFirstLogin()
    {
        // Any non-empty value counts as a returning player; Create writes "False" to mark the
        // first login done.
        return String.IsNullOrEmpty(PlayerPrefs.GetString(GamePlayerPref.FirstLogin, String.Empty));
    }

	public void SetLanguage(eLanguageType type)
	{
		localSetting.eLanguage = type;
		SaveLocalSetting ();
	}
	
	public void ToogleMusic()
	{
		localSetting.bMusic = !localSetting.bMusic;
		SaveLocalSetting ();
	}
	
	public void ToogleSound()
	{
		localSetting.bSound = !localSetting.bSound;
		SaveLocalSetting ();
	}
    public void Create()
    {
        sUserID = "0";
		eAccountType = eAccountType.Guest;
		gameData.iLastStageSelected = 1;
		gameData.iStageUnlocked = 1;
		gameData.bFirstPlayTutorial = true;
		eDeviceType = eDeviceType.iOS;
        sToken = string.Empty;
		gameData.CreateFirst();
		localSetting.bMusic = true;
		localSetting.bSound = true;
		Debug.Log ("Lang: "+Application.systemLanguage);
		if(Application.systemLanguage == SystemLanguage.Japanese)
			localSetting.eLanguage = eLanguageType.Japanese;
		else
			localSetting.eLanguage = eLanguageType.English;
        // Written before the completion callback, so a handler calling IsFirstLogin already gets
        // false.
        PlayerPrefs.SetString(GamePlayerPref.FirstLogin, "False");

        LoadDataCompleted();
    }

	public void LoadLocalSetting()
	{
		// Stored as 1 or 0; a missing key reads as on, and any value other than 1 reads as off.
		localSetting.bMusic = PlayerPrefs.GetInt (GamePlayerPref.SettingMusic, 1) == 1?true: false;
		localSetting.bSound = PlayerPrefs.GetInt (GamePlayerPref.SettingSound, 1) == 1?true: false;
		// Falls back to enum value 2 when no language has been saved.
		localSetting.eLanguage = (eLanguageType)PlayerPrefs.GetInt (GamePlayerPref.SettingLanguage, 2);
	}
	
	public void SaveLocalSetting()
	{
		PlayerPrefs.SetInt (GamePlayerPref.SettingMusic, localSetting.bMusic?1:0);
		PlayerPrefs.SetInt (GamePlayerPref.SettingSound, localSetting.bSound?1:0);
		PlayerPrefs.SetInt (GamePlayerPref.SettingLanguage, (int)localSetting.eLanguage);
	}

	public class CLocalSetting
	{
		public bool bMusic
		{
			get;
			set;
		}
		
		public bool bSound
		{
			get;
			set;
		}
		
		public eLanguageType eLanguage
		{
			get;
			set;
		}
	}
}
