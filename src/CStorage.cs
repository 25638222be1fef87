/*
 * Storage back ends behind IBaseStorage, plus the PlayerPrefs key names. CLocalStorage copies
 * every field of the CPlayerData singleton into PlayerPrefs and reads them back. It uses CGameData
 * and CGameMusicData helpers to turn structured data into strings, then signals CPlayerData that
 * the save or load finished. SaveData and LoadData both use the GamePlayerPref constants, so their
 * keys match.
 */
using UnityEngine;

public interface IBaseStorage
{
	void SaveData();
	void LoadData();
}

public class CCognitoStorage:IBaseStorage
{
	public void SaveData ()
	{
		
	}

	public void LoadData ()
	{
		
	}
}

public class CLocalStorage : IBaseStorage
{
	public void SaveData()
	{
		PlayerPrefs.SetString(GamePlayerPref.ID, Singleton<CPlayerData>.Instance.sUserID);
		PlayerPrefs.SetInt(GamePlayerPref.AccountType, (int)Singleton<CPlayerData>.Instance.eAccountType);
		PlayerPrefs.SetInt (GamePlayerPref.CurrentStage, (int)Singleton<CPlayerData>.Instance.gameData.iLastStageSelected);
		PlayerPrefs.SetInt (GamePlayerPref.StageUnlocked, (int)Singleton<CPlayerData>.Instance.gameData.iStageUnlocked);
		// The device type is stored by enum name and parsed back by name in LoadData.
		PlayerPrefs.SetString(GamePlayerPref.DeviceType, Singleton<CPlayerData>.Instance.eDeviceType.ToString());
		PlayerPrefs.SetString(GamePlayerPref.Token, Singleton<CPlayerData>.Instance.sToken);

		//music
		PlayerPrefs.SetInt(GamePlayerPref.Music_CurSlected, Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected);
		// Stores the comma-joined owned-music list from GetMusicOwn.
		PlayerPrefs.SetString (GamePlayerPref.Music_Own, Singleton<CPlayerData>.Instance.gameData.musicData.GetMusicOwn());

		PlayerPrefs.SetInt(GamePlayerPref.Coin, Singleton<CPlayerData>.Instance.gameData.iCoin);
		PlayerPrefs.SetInt(GamePlayerPref.FirstPlayTutorial, Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial? 1:0);

		//stage
		PlayerPrefs.SetString (GamePlayerPref.StagePlayed, Singleton<CPlayerData>.Instance.gameData.StagePlayedToString());
		// Runs OnSaveDataCompleted handlers once every key is written.
		Singleton<CPlayerData>.Instance.SaveDataCompleted();
	}

	public void LoadData()
	{	
		// Each default below applies only when its key is absent.
		Singleton<CPlayerData>.Instance.sUserID = PlayerPrefs.GetString (GamePlayerPref.ID, string.Empty);
		Singleton<CPlayerData>.Instance.eAccountType = (eAccountType)PlayerPrefs.GetInt(GamePlayerPref.AccountType, (int)eAccountType.Guest);
		Singleton<CPlayerData>.Instance.gameData.iLastStageSelected = (uint)PlayerPrefs.GetInt (GamePlayerPref.CurrentStage, 1);
		Singleton<CPlayerData>.Instance.gameData.iStageUnlocked = (uint)PlayerPrefs.GetInt (GamePlayerPref.StageUnlocked, 1);
		// Enum.Parse throws ArgumentException if the stored name is not an eDeviceType member.
		Singleton<CPlayerData>.Instance.eDeviceType = (eDeviceType)System.Enum.Parse (typeof(eDeviceType), PlayerPrefs.GetString (GamePlayerPref.DeviceType, "iOS"));
		Singleton<CPlayerData>.Instance.sToken = PlayerPrefs.GetString (GamePlayerPref.Token, string.Empty);

		//music
		Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected = PlayerPrefs.GetInt (GamePlayerPref.Music_CurSlected, 0);
		Singleton<CPlayerData>.Instance.gameData.musicData.LoadMusicOwn (PlayerPrefs.GetString (GamePlayerPref.Music_Own, string.Empty));
		
		Singleton<CPlayerData>.Instance.gameData.iCoin = PlayerPrefs.GetInt(GamePlayerPref.Coin, 0);
		//stage
		Singleton<CPlayerData>.Instance.gameData.InitStagePlayed(PlayerPrefs.GetString(GamePlayerPref.StagePlayed, string.Empty));
		// A missing flag reads as 0, so a loaded player counts as past the tutorial unless 1 was
		// saved.
		Singleton<CPlayerData>.Instance.gameData.bFirstPlayTutorial = PlayerPrefs.GetInt(GamePlayerPref.FirstPlayTutorial, 0) == 1? true:false;
		
		// Raises OnLoadDataCompleted after all fields are set, so handlers see the loaded data.
		Singleton<CPlayerData>.Instance.LoadDataCompleted();
	}
}

/// <summary>
/// PlayerPrefs key names shared by CPlayerData and CLocalStorage.
/// </summary>
public class GamePlayerPref
{
	public const string FirstLogin = "FirstLogin";
	
    public const string ID = "UserID";
	
	public const string AccountType = "AccountType";
	
	public const string CurrentStage = "LastStageSelected";
	
	public const string StageUnlocked = "StageUnlocked";
	
	public const string Score = "Score";
	
	public const string Item = "Item";
	
	public const string DeviceType = "Device";
	
	public const string Token = "Token";

	public const string SettingMusic = "SettingMusic";

	public const string SettingSound = "SettingSound";

	public const string SettingLanguage = "SettingLanguage";

	public const string SettingPushnotification = "SettingPushNotification";

	public const string FirstPlayTutorial = "FirstPlayTutorial";

	public const string Music_CurSlected = "Music_CurSlected";

	public const string Music_Own = "Music_Own";

	public const string Coin = "Coin";

	public const string StagePlayed = "StagePlayed";//stageid, fyni, challenge, typewin|

}
