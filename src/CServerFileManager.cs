/*
 * Downloads remote game data in a fixed chain of states: game config, stage data, character data,
 * textures, then Done, which raises OnLoadDone. Each download runs as a coroutine on Driver's
 * instance, and its callback starts the next state, so StartLoadFiles is the only entry point.
 * Only the game config text is parsed here, into the CSV data map. Failed downloads still call
 * back, with null data, so the chain keeps moving.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CSV;

public class CServerFileManager :IDisposable
{
	private enum eState
	{
		None,
		LoadGameConfig,
		LoadStageData,
		LoadCharacterData,
		LoadTextures,
		Done
	}

	private const string SERVER_URL = "http://assets.example/Data/Raw/";

	public Action OnLoadDone;

	private eState m_eState;


	/// <summary>
	/// Names of textures to fetch as PNGs from the Textures folder; StartLoadFiles resets it.
	/// </summary>
	List<string> m_Textures;

	int m_iTextureLoaded;

	public void StartLoadFiles()
	{
		m_Textures = new List<string>();
		m_iTextureLoaded = 0;
		ChangeState (eState.LoadGameConfig);
	}

	public void Dispose()
	{
	}

	void ChangeState(eState state)
	{
		m_eState = state;
		switch(m_eState)
		{
		case eState.LoadGameConfig:
			string gameConfigPath = string.Format("{0}{1}", SERVER_URL, "gameconfig.txt");
			Driver.Instance.StartCoroutine(LoadFile("gameconfig", gameConfigPath, LoadGameConfigDone));
			break;
		case eState.LoadStageData:
			string stageDataPath = string.Format("{0}{1}", SERVER_URL, "stage.txt");
			Driver.Instance.StartCoroutine(LoadFile("stage", stageDataPath, LoadStageDataDone));
			break;
		case eState.LoadCharacterData:
			string characterDataPath = string.Format("{0}{1}", SERVER_URL, "character.txt");
			Driver.Instance.StartCoroutine(LoadFile("character", characterDataPath, LoadCharacterDataDone));
			break;
		case eState.LoadTextures:
			// All texture downloads start together; LoadTextureComplete counts how many have
			// finished.
			for(int i = 0; i < m_Textures.Count; i++)
			{
				var textureURL = string.Format("{0}Textures/{1}.png", SERVER_URL, m_Textures[i]);
				Driver.Instance.StartCoroutine(LoadFileTexture(m_Textures[i], textureURL, LoadTextureComplete));
			}
			// With no textures, no callback would ever arrive, so Done is entered directly.
			if (m_Textures.Count == 0)
				ChangeState (eState.Done);
			break;
		case eState.Done:
			if (OnLoadDone != null)
				OnLoadDone ();
			break;
		}
	}

	void LoadGameConfigDone(string s, object obj)
	{
		string data = obj as string;
		CSVData<CSVGameConfig>.InitDataMap(data, null);
		ChangeState (eState.LoadStageData);
	}

	void LoadStageDataDone(string s, object obj)
	{
		ChangeState (eState.LoadCharacterData);
	}

	void LoadCharacterDataDone(string s, object obj)
	{
		ChangeState (eState.LoadTextures);
	}

	void LoadTextureComplete(string s , object obj)
	{
	// Failed downloads are counted too, so Done fires once every request has returned; for
	// example, the third reply of three brings the count to 3 and ends the chain.
	m_iTextureLoaded ++;
	Singleton<CTextureDynamic>.Instance.AddSprite(s, obj as Texture2D);
		if (m_iTextureLoaded >= m_Textures.Count)
			ChangeState (eState.Done);
	}

	IEnumerator LoadFile(string interim, string path, Action<string,object> callback)
	{
		WWW www = new WWW(path);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			callback(interim, null);
		}
		else
		{
		callback(interim, www.text);
		}
		// Disposed only after the callback has used the text.
		www.Dispose();
	}

	IEnumerator LoadFileTexture(string interim, string path, Action<string,object> callback)
	{
		WWW www = new WWW(path);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			callback(interim, null);
		}
		else
		{
		callback(interim, www.texture);
		}
		www.Dispose();
	}
}
