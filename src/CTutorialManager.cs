/*
 * Runs a data-driven tutorial for one tutorial ID, where ID 0 makes Update, Dispose, Begin and
 * EggColliderFuni return early. Init loads that ID's CSV table and builds the UI mediators, the
 * mask and a small state machine. Begin shows the language choice on the first tutorial of a run,
 * then the welcome panel, then a tap-to-start prompt that starts play. Each step's handler
 * unsubscribes itself before opening the next. During play, EggColliderFuni fires the next
 * unfinished table entry once the character's column reaches it. That entry sends the machine to
 * Guide, which freezes time until Go is clicked, or to Dialog, which returns to Idle after two
 * seconds.
 */
using UnityEngine;
using CSV;
using System.Collections.Generic;
using System;

public class CTutorialManager:Singleton<CTutorialManager>
{
	/// <summary>
	/// Static, so it survives across manager instances and Init calls; the language choice opens at
	/// most once per run.
	/// </summary>
	static bool m_bFirstDownload = true;

	private CSVTutorial m_Data;

	private uint m_iTutorialID;

	public CTutorial_Play_Mediator tutorialPlayMediator
	{
		get;
		protected set;
	}

	public CTutorial_Tap_Mediator tutorialTapMediator
	{
		get;
		protected set;
	}

	public CTutorial_Welcome_Mediator tutorialWelcomeMediator
	{
		get;
		protected set;
	}

	public CTutorial_GameClear tutorialGameClearMediator
	{
		get;
		protected set;
	}

	public CTutorial_GameOver tutorialGameOverMediator
	{
		get;
		protected set;
	}

	public CLanguageChoiceMediator m_LanguageChoiceMediator
	{
		get;
		protected set;
	}

	#region propeties
	public bool inTutorial
	{
		get{ return m_iTutorialID != 0;}
	}
	public CTutorialMask mask
	{
		get;
		protected set;
	}

	public CSVTutorial curData
	{
		get;
		protected set;
	}
	#endregion

	#region state change
	private CTutorialStateManager m_StateManager;

	public void ChangeState(eTutorialState state)
	{
		m_StateManager.ChangeState(state);
	}
	#endregion
	#region private function

	/// <summary>
	/// IDs of table entries already fired; reset on every Init, so a restarted tutorial replays
	/// them.
	/// </summary>
	private List<uint> m_TutorialFinished;

	#endregion

	public void Init(uint tutorialID)
	{
		m_TutorialFinished = new List<uint>();

		m_iTutorialID = tutorialID;
		if(m_iTutorialID <= 0)
			return;
		// The table name is the base file name followed by the ID, so ID 2 loads
		// CSVTutorial.fileName + "2".
		DataMapManager.LoadDataMap<CSVTutorial>(CSVTutorial.fileName + tutorialID);

		m_StateManager = new CTutorialStateManager(this);

		tutorialPlayMediator = new CTutorial_Play_Mediator();
		tutorialTapMediator = new CTutorial_Tap_Mediator();
		tutorialWelcomeMediator = new CTutorial_Welcome_Mediator();
		tutorialGameClearMediator = new CTutorial_GameClear();
		tutorialGameOverMediator = new CTutorial_GameOver();
		m_LanguageChoiceMediator = new CLanguageChoiceMediator ();
		mask = new CTutorialMask();

		tutorialPlayMediator.PreloadUI();
		tutorialTapMediator.PreloadUI();
		tutorialWelcomeMediator.PreloadUI();
		tutorialGameClearMediator.PreloadUI ();
		tutorialGameOverMediator.PreloadUI ();
		m_LanguageChoiceMediator.PreloadUI ();
		mask.LoadObject();
	}

	public void Update()
	{
		if(m_iTutorialID <= 0)
			return;
		m_StateManager.Update();
	}

	public void Dispose()
	{
		if(m_iTutorialID <= 0)
			return;
		// The event is static, so the handler is removed even if the language choice was never
		// answered.
		CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
		m_StateManager.Dispose();
		m_Data = null;
		tutorialPlayMediator.DestroyAll();
		tutorialPlayMediator = null;
		tutorialTapMediator.DestroyAll();
		tutorialTapMediator = null;
		tutorialWelcomeMediator.DestroyAll();
		tutorialWelcomeMediator = null;
		tutorialGameClearMediator.DestroyAll();
		tutorialGameClearMediator = null;
		tutorialGameOverMediator.DestroyAll ();
		tutorialGameOverMediator = null;
		m_LanguageChoiceMediator.DestroyAll();
		m_LanguageChoiceMediator = null;
		mask.DestroyObject(eObjectDestroyType.UnloadAll);
	}

	public void Begin()
	{
		if(m_iTutorialID <= 0)
			return;
		CFirebaseAnalytics.Instance.Analytics(FireBaseID.Tutorial);
		// The language choice needs both the saved first-play flag and the static flag; otherwise
		// the flow skips straight to the tap prompt.
		if (CPlayerData.Instance.gameData.bFirstPlayTutorial && m_bFirstDownload) {
			CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
			m_LanguageChoiceMediator.Open ();
			m_bFirstDownload = false;
		} else {
			OnCloseWelcome();
		}
	}

	public void EggColliderFuni(CCharacter character)
	{
		if (m_iTutorialID <= 0)
			return;
		HandleEggColliderFuni(character);
	}

	void OnLanguageChanged()
	{
		CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
		m_LanguageChoiceMediator.Close ();
		tutorialWelcomeMediator.OnClose += OnCloseWelcome;
		tutorialWelcomeMediator.Open ();
	}

	void OnCloseWelcome()
	{
		tutorialWelcomeMediator.OnClose -= OnCloseWelcome;
		(Driver.Instance.uiManager.GetMediator("Panel_Game") as CGameSceneMediator).ToogleTabToStart (false);
		tutorialTapMediator.OnTapScreen += OnTapToStart;
		tutorialTapMediator.Open ();
	}

	void OnTapToStart()
	{
		tutorialTapMediator.OnTapScreen -= OnTapToStart;
		// Tapping the tutorial prompt starts the egg and switches the game to Playing.
		CGamePlayController.Instance.egg.BeginPlay ();
		CGamePlayController.Instance.ChangeStatus (eGameState.Playing);
	}

	void HandleEggColliderFuni(CCharacter character)
	{
		// Takes entries in dictionary enumeration order and handles only the first match per call;
		// for example, an entry with iIndex 5 becomes eligible when the column index reaches 4.
		foreach (var value in CSVTutorial.dataMap.Values) 
		{
			if (value.eType != eTutorialType.Begin &&value.iIndex - 1 <= character.iComlumnIndex &&!m_TutorialFinished.Contains(value.id)) 
			{
				HandleTutorial (value);
				return;
			}
		}
	}

	void HandleTutorial(CSVTutorial tutorial)
	{
		// Returns before marking the entry finished, so the entry stays eligible for a later call.
		if (CWorld.Instance.bExiting)
			return;
		// Marked finished before the state change; types other than Guide and ShowDialog are
		// marked and stored but change no state.
		m_TutorialFinished.Add (tutorial.id);
		curData = tutorial;
		switch(tutorial.eType)
		{
		case eTutorialType.Guide:
			ChangeState(eTutorialState.Guide);
			break;
		case eTutorialType.ShowDialog:
			ChangeState(eTutorialState.Dialog);
			break;
		}
	}
}
/// <summary>
/// Maps each tutorial state to its handler object. Only Guide, Dialog and Idle are registered, so
/// None or any other state gets no Enter, Update or Exit.
/// </summary>
public class CTutorialStateManager
{
	private eTutorialState m_eCurSate;

	private eTutorialState m_ePreSate;

	protected Dictionary<eTutorialState, CTutorialState> m_theFSM;
	
	public CTutorialStateManager(CTutorialManager owner){
		m_theFSM = new Dictionary<eTutorialState, CTutorialState>();
		
		RegisterState(owner);
	}
	
	private void RegisterState(CTutorialManager owner){
		m_theFSM[eTutorialState.Guide]            = new CGuideState(owner);
		m_theFSM[eTutorialState.Dialog]            = new CDialogState(owner);
		m_theFSM[eTutorialState.Idle]           = new CTutorialIdleState(owner);
	}

	public virtual void Dispose(){
		m_eCurSate = eTutorialState.None;
		
		foreach (var s in m_theFSM)
		{
			s.Value.Dispose();
		}
		m_theFSM.Clear();
	}
	
	
	public virtual void Update(){
		if(m_eCurSate != eTutorialState.None && m_theFSM.ContainsKey(m_eCurSate)){
			m_theFSM[m_eCurSate].Update();
		}
	}
	
	public virtual eTutorialState GetCurState(){
		return m_eCurSate;
	}
	
	public virtual eTutorialState GetPreState(){
		return m_ePreSate;
	}

	public virtual void ChangeState(eTutorialState newState, params object[] args)
	{
		// Exit and the previous-state record happen only on a real change, but Enter runs even
		// when newState equals the current state, re-entering it without an Exit.
		if(m_eCurSate != newState){
			if(m_eCurSate != eTutorialState.None)
			{
				m_theFSM[m_eCurSate].Exit();
			}
			m_ePreSate = m_eCurSate;
			m_eCurSate = newState;
		}
		if(m_theFSM.ContainsKey(m_eCurSate)){
			m_theFSM[m_eCurSate].Enter(args);
		}
	}	
	
	public virtual void ResetPreState(){
		m_ePreSate = m_eCurSate;
	}
}

public class CDialogState:CTutorialState
{
	float m_fLastTime;
	public CDialogState(CTutorialManager owner):base(owner)
	{
	}

	public override void Dispose ()
	{
	}

	public override void Enter (params object[] args)
	{
		m_fLastTime = Time.time;
		m_Owner.tutorialPlayMediator.SetStep(m_Owner.curData.id, false);
		CSoundManager.Instance.PlaySound("07_great");
	}

	public override void Update ()
	{
		// Time.time advances with Time.timeScale, so this timer relies on Guide's Exit having
		// restored the scale to 1.
		if (Time.time - m_fLastTime >= 2.0f) 
		{
			m_Owner.ChangeState (eTutorialState.Idle);
		}
	}

	public override void Exit ()
	{
		m_Owner.tutorialPlayMediator.Close ();
	}
}

public class CGuideState:CTutorialState
{
	public CGuideState(CTutorialManager owner):base(owner)
	{
	}
	
	public override void Dispose ()
	{
	}
	
	public override void Enter (params object[] args)
	{
		// Pauses the game while the guide is shown; Exit restores the scale to 1.
		Time.timeScale = 0.0f;
		m_Owner.tutorialPlayMediator.OnGoClick+=OnConitnue;
		m_Owner.tutorialPlayMediator.SetStep(m_Owner.curData.id, true);
		List<Vector3> posList = m_Owner.curData.listPos;
		// Adds the egg's position so the mask also highlights it.
		posList.Add (CGamePlayController.Instance.egg.Position);
		m_Owner.mask.SetFocus (posList.ToArray());
	}
	
	public override void Update ()
	{
		
	}
	
	public override void Exit ()
	{
		Time.timeScale = 1.0f;
		m_Owner.mask.HideAll();
		m_Owner.tutorialPlayMediator.OnGoClick-=OnConitnue;
	}

	void OnConitnue()
	{
		m_Owner.tutorialPlayMediator.Close();
		(Driver.Instance.uiManager.GetMediator("Panel_Game") as CGameSceneMediator).CheckAndHideResume();
		// Leaving for Idle runs Exit, which unpauses time, hides the mask and drops the Go
		// handler.
		m_Owner.ChangeState(eTutorialState.Idle);
	}
}

/// <summary>
/// Holds the machine between tutorial steps without doing anything.
/// </summary>
public class CTutorialIdleState:CTutorialState
{
	public CTutorialIdleState(CTutorialManager owner):base(owner)
	{
	}
	
	public override void Dispose ()
	{
	}
	
	public override void Enter (params object[] args)
	{
	}
	
	public override void Update ()
	{
		
	}
	
	public override void Exit ()
	{
	}
}
