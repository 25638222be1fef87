/*
 * Drives the player's egg through a level. A motion state machine moves it along jump arcs, and
 * each landing picks the next character, from the default route or, after a tap, from the jump
 * route the map manager gives. Landing calls OnFinishedJump, which checks for a goal, an enemy or
 * a faded character, then starts the next arc and a coroutine chain that opens and later closes a
 * short tap window. Taps reach OnHasMouseDown: early in an arc they retarget it at once, and later
 * they are stored for the next landing. Update is tied to the actor's fixed-update event and ticks
 * the motion only while the game is playing.
 */
using System;
using System.Collections;
using UnityEngine;

public class CEgg : CGameObject
{
    public static Action OnWaitTutorial;
    public static Action OnHideTutorial;

    const string RESOURCE_PATH = "resources/prefab/egg.x";

    /// <summary>
    /// Length in seconds of one jump arc, 1 / 5.9 * 2, about 0.339. The trigger, input-window and
    /// fall timings are fractions of it, so changing it rescales all of them.
    /// </summary>
    public float duration;

    public eBallState eState
    {
        get { return m_Motion.GetCurState(); }
    }

    public Animator animator
    {
        get;
        protected set;
    }

    /// <summary>
    /// Read by the jump state on arrival: when true the landing calls Win directly instead of
    /// OnFinishedJump.
    /// </summary>
    public bool bJumpToGoal
    {
        get;
        protected set;
    }

    /// <summary>
    /// Broken-shell object that the die state plays; Revive replaces it with a freshly loaded
    /// instance.
    /// </summary>
    public CEggBroken eggBroken
    {
        get;
        protected set;
    }

    CActor m_pActor;

    CEggFSMMotion m_Motion;

    CEggSound m_EggSound;

    /// <summary>
    /// Character the current arc lands on; null makes GetTarget aim at the floor and the arc end in
    /// Die.
    /// </summary>
    CCharacter m_TargetCharacter;

    /// <summary>
    /// Character the egg last landed on; the map manager picks the next target relative to it, and
    /// the jump sound reads it through the controller.
    /// </summary>
    public CCharacter m_CurCharacter;

    float m_fFinishedJumpTime = 0;

    /// <summary>
    /// Gate for OnHasMouseDown: set on landing and on trigger enter, cleared when DelayInput closes
    /// the window and on death.
    /// </summary>
    bool m_bAllowInputEvent = false;

    /// <summary>
    /// A tap in hand: it makes the next landing pick a jump character, and it doubles the fall
    /// distance in GetTarget when there is no target.
    /// </summary>
    public bool m_bHasMouseDown = false;

    /// <summary>
    /// Compared with the trigger time in HandleMouseDown; a landing newer than the last trigger
    /// means the current arc's trigger has not fired yet.
    /// </summary>
    float m_fLastTimeFinishedJump = 0;

    float m_fLastTimeTriggerEnter = 0;

    /// <summary>
    /// True until the first trigger enter of a run, which starts the map manager; Revive sets it
    /// again, so the map is started again after reviving.
    /// </summary>
    bool m_bFristPlay = true;

    /// <summary>
    /// Set by GetNextJumpCharacter and consumed by CreatePastEffect to choose the jump or the
    /// default trail effect.
    /// </summary>
    bool m_bLastIsJump = false;

    float m_fLastTime = 0;

    public CEgg()
        : base(RESOURCE_PATH)
    {
        m_EggSound = new CEggSound();
        m_Motion = new CEggFSMMotion(this);
        m_bHasMouseDown = false;
        duration = 1 / 5.9f * 2;
        m_bFristPlay = true;
        eggBroken = new CEggBroken();
    }

    public override void LoadObject()
    {
        base.LoadObject();
    }

    protected override void LoadObjectCompleted(string interim, UnityEngine.Object asset)
    {
        base.LoadObjectCompleted(interim, asset);
        animator = this.GameObject.GetComponent<Animator>();
        m_pActor = this.GameObject.AddComponent<CActor>();
        // The actor component's fixed-update event drives Update; DestroyObject removes this
        // handler.
        m_pActor.EventFixedUpdate += this.Update;
        animator.speed = 5.9f;

        eggBroken.LoadObject();

        m_EggSound.PreLoad();

        Singleton<CJumpPastEffect>.Instance.Init();
    }

    public override void DestroyObject(eObjectDestroyType type)
    {
        base.DestroyObject(type);
        m_pActor.EventFixedUpdate -= this.Update;
        m_EggSound.Dispose();
        m_EggSound = null;

        eggBroken.DestroyObject(eObjectDestroyType.UnloadAll);

        Singleton<CJumpPastEffect>.Instance.Dispose();
    }

    /// <summary>
    /// Resets the animation action, parks the motion in Down so no arc runs, then lets the
    /// controller switch to Win.
    /// </summary>
    public void Win()
    {
        m_pActor.StartCoroutine(PlayAction(0, 0f));
        m_Motion.ChangeState(eBallState.Down);
        Singleton<CGamePlayController>.Instance.Win();
        Singleton<CSoundManager>.Instance.PlaySound("15_goal");
    }

    public void Die()
    {
        m_Motion.ChangeState(eBallState.Die);
        Singleton<CGamePlayController>.Instance.GameOver();
        // Input is closed once the game is over, so no tap can start a jump after the egg breaks.
        AllowInput(false);
        m_EggSound.Broken();
        Singleton<CSoundManager>.Instance.StopAllMusic();
    }

    /// <summary>
    /// delay is time already spent since landing; the jump state subtracts it from duration.
    /// Calling this while already in Jump re-enters the state and restarts the arc from the current
    /// position.
    /// </summary>
    public void Jump(float delay)
    {
        m_Motion.ChangeState(eBallState.Jump, delay);
    }

    public void Down()
    {
        m_Motion.ChangeState(eBallState.Down);
    }

    public void FallDown()
    {
        m_Motion.ChangeState(eBallState.FallDown);
    }

    public void Revive()
    {
        m_pActor.StartCoroutine(PlayAction(0, 0f));
        m_TargetCharacter = m_CurCharacter;
        // The egg is placed 1.25 above the last character's head, and that character becomes the
        // target, so the first revived jump lands back on it.
        Position = m_CurCharacter.headPosition + Vector3.up * 1.25f;
        eggBroken.DestroyObject(eObjectDestroyType.UnloadAll);
        eggBroken = new CEggBroken();
        eggBroken.LoadObject();
        m_bHasMouseDown = false;
        m_bFristPlay = true;
        Singleton<CGamePlayController>.Instance.camera.ResetPos();
    }

    /// <summary>
    /// Same as BeginPlay except that it keeps the target set by Revive instead of asking for the
    /// next default character.
    /// </summary>
    public void BeginPlayRivive()
    {
        Jump(0);
        Singleton<CGamePlayController>.Instance.camera.Play();
        m_pActor.StartCoroutine(OnTriggerEnter(duration / 1.66f));
        m_EggSound.PlayBGM();
    }

    public void BeginPlay()
    {
        GetNextDefaultCharacter();
        Jump(0);
        Singleton<CGamePlayController>.Instance.camera.Play();
        // The trigger fires after duration / 1.66, about 0.204 s, before this first arc of about
        // 0.339 s lands.
        m_pActor.StartCoroutine(OnTriggerEnter(duration / 1.66f));
        m_EggSound.PlayBGM();
    }

    /// <summary>
    /// With a target, aims at its head. With none, reports death and aims one DISTANCE_FUNI ahead
    /// on x (two if a tap is stored) at y = 0.
    /// </summary>
    public Vector3 GetTarget(out bool bdie)
    {
        if (m_TargetCharacter != null)
        {
            bdie = false;
            return m_TargetCharacter.headPosition;
        }
        bdie = true;
        Vector3 target = transform.position + new Vector3(Constants.DISTANCE_FUNI * (m_bHasMouseDown ? 2 : 1), 0, 0);
        target.y = 0;
        return target;
    }

    /// <summary>
    /// Runs a set time into each arc. It records the trigger time, opens the tap window and starts
    /// DelayInput to close it; a CFuni target also gets its collider call and, 0.08 s later,
    /// animation action 1.
    /// </summary>
    IEnumerator OnTriggerEnter(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_fLastTimeTriggerEnter = Time.time;
        AllowInput(true);
        m_fLastTime = Time.time;
        m_pActor.StartCoroutine(DelayInput());
        if (m_TargetCharacter is CFuni)
        {
            CFuni funi = (CFuni)m_TargetCharacter;
            funi.Collider();
        }
        if (m_bFristPlay)
        {
            m_bFristPlay = false;
            Singleton<CMapManager>.Instance.Start();
        }
        if (m_TargetCharacter is CFuni)
        {
            m_pActor.StartCoroutine(PlayAction(1, 0.08f));
        }
    }

    /// <summary>
    /// Closes the tap window duration / 1.4, about 0.242 s, after the trigger, and leaves a trail
    /// effect on the character just left; nothing happens if play has stopped meanwhile.
    /// </summary>
    IEnumerator DelayInput()
    {
        yield return new WaitForSeconds(duration / 1.4f);

        if (Singleton<CGamePlayController>.Instance.IsPlaying())
        {
            CreatePastEffect();
            AllowInput(false);
        }
        yield return null;
    }

    void Update()
    {
        // In any game state other than Playing the egg holds its position.
        if (!Singleton<CGamePlayController>.Instance.IsPlaying())
        {
            return;
        }
        m_Motion.Update();
    }

    public void OnHasMouseDown(Vector3 mousePos)
    {
        // Taps are ignored while time is stopped, as in the pause state.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (!m_bAllowInputEvent)
        {
            return;
        }

        // The screen point is taken at depth 0 and the effect is set at z = -4, then parented to
        // the camera with its world position kept so it follows the view.
        mousePos.z = 0;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        worldPos.z = -4;

        Singleton<CEffectManager>.Instance.Create("FX_02",
            worldPos, 0.5f, false, (e) =>
            {
                e.transform.SetParent(Camera.main.transform, true);
            });
        HandleMouseDown();
    }



    public void OnFinishedJump()
    {
        // A goal wins and an enemy kills before any other landing handling.
        if (m_TargetCharacter != null)
        {
            if (CheckGoal())
            {
                return;
            }
            CheckCollectCoin();
            if (m_TargetCharacter.eType == eCharacterType.Enemy)
            {
                Die();
                return;
            }
        }

        if (m_TargetCharacter is CFuni)
        {
            CFuni funi = (CFuni)m_TargetCharacter;

            if (funi.eType == eCharacterType.Switch || funi.eType == eCharacterType.Spring)
            {
                Singleton<CSoundManager>.Instance.PlaySound("13_switchfuni");
            }

            // A CFuni faded below half alpha is not landed on: the egg drops to the character
            // below it in the same column, or falls to death if there is none.
            if (funi.alpha < 0.5f)
            {
                CCharacter addCharacter = Singleton<CMapManager>.Instance.GetCharacterBelow(funi.iComlumnIndex, funi.floor);
                if (addCharacter == null)
                {
                    FallDown();
                }
                else
                {
                    m_TargetCharacter = addCharacter;
                    Jump(0);
                }
                return;
            }
        }
        // Normal landing: the target becomes current and the next arc starts at once, its route
        // set by whether a tap was stored.
        m_CurCharacter = m_TargetCharacter;
        if (!m_bHasMouseDown)
        {
            GetNextDefaultCharacter();
        }
        else
        {
            m_EggSound.Jump();
            GetNextJumpCharacter();
        }
        Jump(0);
        m_fLastTimeFinishedJump = Time.time;
        m_bHasMouseDown = false;
        // The window reopens now, and the new arc's trigger fires duration / 1.8, about 0.188 s,
        // later.
        m_pActor.StartCoroutine(OnTriggerEnter(duration / 1.8f));
        m_bAllowInputEvent = true;
        if(!m_bFristPlay)
        {
            Singleton<CMapManager>.Instance.ToogleFade();
        }
        m_pActor.StartCoroutine(PlayAction(0, 0));
    }

    void CreatePastEffect()
    {
        if (m_CurCharacter != null)
        {
            if (m_bLastIsJump)
            {
                Singleton<CJumpPastEffect>.Instance.CreateJump(m_CurCharacter);
            }
            else
            {
                Singleton<CJumpPastEffect>.Instance.CreateDefault(m_CurCharacter);
            }
            m_bLastIsJump = false;
        }
    }

    /// <summary>
    /// Sets the animator's Action parameter after the delay; action 1 also notifies the tutorial
    /// with the current target.
    /// </summary>
    IEnumerator PlayAction(int id, float delay)
    {
        yield return new WaitForSeconds(delay);
        if(id==1)
        {
            Singleton<CTutorialManager>.Instance.EggColliderFuni(m_TargetCharacter);
        }
        animator.SetInteger("Action", id);
    }

    /// <summary>
    /// A landing newer than the last trigger means the arc is in its early part, so the tap
    /// retargets it now. For example, a tap 0.05 s after landing restarts the arc from the current
    /// position with 0.339 - 0.05 = 0.289 s left. Otherwise the tap is stored for the next landing.
    /// </summary>
    void HandleMouseDown()
    {
        if (m_fLastTimeFinishedJump >= m_fLastTimeTriggerEnter)
        {
            // Set before Jump so that GetTarget and the arc height see the tap, then cleared
            // because it has been used.
            m_bHasMouseDown = true;
            m_EggSound.Jump();
            GetNextJumpCharacter();
            float time = Time.time - m_fLastTimeFinishedJump;
            Jump(time);
            m_bHasMouseDown = false;
        }
        else
        {
            m_bHasMouseDown = true;
        }
    }

    void GetNextDefaultCharacter()
    {
        m_TargetCharacter = Singleton<CMapManager>.Instance.GetNextDefultChacter(m_CurCharacter);
    }

    void GetNextJumpCharacter()
    {
        m_bLastIsJump = true;
        m_TargetCharacter = Singleton<CMapManager>.Instance.GetNextJumpChacter(m_CurCharacter);
        // Also spawns an effect at a fixed offset under the egg's transform.
        Singleton<CEffectManager>.Instance.Create("FX_01", new Vector3(-0.7f, -0.25f, 0), 0.5f, this.transform, false, null);
    }

    void AllowInput(bool b)
    {
        m_bAllowInputEvent = b;
    }

    /// <summary>
    /// Each goal type records its clear difficulty on the stage manager before Win runs.
    /// </summary>
    bool CheckGoal()
    {
        bool bGoal = false;
        if (m_TargetCharacter.eType == eCharacterType.Goal_Easy)
        {
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Easy;
            bGoal = true;
        }
        if (m_TargetCharacter.eType == eCharacterType.Goal_Medium)
        {
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Medium;
            bGoal = true;
        }
        if (m_TargetCharacter.eType == eCharacterType.Goal_Hard)
        {
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Hard;
            bGoal = true;
        }
        if (bGoal)
        {
            Win();
        }
        return bGoal;
    }

    void CheckCollectCoin()
    {
    }
}
