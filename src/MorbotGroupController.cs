/*
 * Spawns a set number of morbots, seats each one on an anchor, and drives their intro, their
 * anchor swaps and the one bot chosen to trail off. Initialize must run first: it fills
 * m_MorbotContexts, registers this controller as an observer of every bot, puts the first bot on
 * the leader anchor and each other bot on a random free anchor, then picks a trail-off bot.
 * OnNotify counts "PuppetLoaded" notices and fires m_OnAllMorbotLoaded once the count reaches the
 * bot count. Each anchor's Morbot field points at a bot's GameObject. RemoveTrailOffBot,
 * TransitionBotsToDifferentAnchors, UpdateMorbotAnchors and GetAnchorFromContext all rely on that
 * link staying in step with the bot list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using CoroutineUtils;



public class MorbotGroupController : Observer
{
    /// <summary>
    /// Initialize loads this resource once per bot and casts the instance to MorbotContext, so the
    /// asset must carry that component.
    /// </summary>
    private const string MORBOT_PREFAB_PATH = "Prefabs/Game/Morbots/Morbot";
    /// <summary>
    /// Each swap tween picks its own random duration between MIN and MAX. The IsTransitioning flag
    /// is cleared at MAX plus 0.25 seconds, so it stays set until every tween has ended.
    /// </summary>
    private const float TRANSITION_TIME_MAX = 2.5f;
    private const float TRANSITION_TIME_MIN = 1.5f;
    private const float ANCHORS_RESET_DURATION = 1.5f;
    /// <summary>
    /// Used for follower anchors and, outside the disaster-machine case, for the leader anchor. It
    /// is also the delay from a bot's intro start to its switch to FLYING.
    /// </summary>
    private const float ANCHORS_INTRO_START_TO_END_DURATION = 1.5f;
    private const float ANCHORS_INTRO_END_TO_GAME_START_DURATION = 2.5f;
    /// <summary>
    /// Shorter first leg, used only for the leader anchor in a disaster-machine level.
    /// </summary>
    private const float LEADER_ANCHOR_INTRO_START_TO_END_DURATION = 0.5f;

    /// <summary>
    /// Invoked when all morbots are loaded
    /// </summary>
    public System.Action m_OnAllMorbotLoaded;

    /// <summary>
    /// m_LeaderAnchor must be one of these entries, because Initialize looks up its index with
    /// IndexOf.
    /// </summary>
    [SerializeField]
    [Header("Anchors")]
    [Tooltip("Also includes the leader anchor")]
    protected List<MorbotAnchor> m_Anchors;
    
    [Tooltip("For intro purposes only, after intro all anchors are the same")]
    [SerializeField]
    private MorbotAnchor m_LeaderAnchor;
    
    /// <summary>
    /// Null after RemoveTrailOffBot until FindNextTrailOffBot picks another bot.
    /// </summary>
    private MorbotContext m_TrailOffBot;
    private MorbotContext m_MorbotLeader;
    private int m_MorbotLoadedCounter;
    private int m_NumberOfMorbots;
    /// <summary>
    /// Every spawned bot that is still active; the entry added first is the leader.
    /// </summary>
    private List<MorbotContext> m_MorbotContexts = new List<MorbotContext>();

    /// <summary>
    /// Gets the trail off bot instance.
    /// </summary>
    /// <value>The trail off bot instance.</value>
    public MorbotContext TrailOffBot
    {
        get { return m_TrailOffBot; }
    }

    /// <summary>
    /// Gets the leader morbot context instance
    /// </summary>
    /// <value>The leader morbot context instance.</value>
    public MorbotContext LeaderMorbotContext
    {
        get { return m_MorbotLeader; }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_OnAllMorbotLoaded = null;
        m_TrailOffBot = null;
        m_MorbotLeader = null;

        if (m_MorbotContexts != null)
        {
            m_MorbotContexts.Clear();
            m_MorbotContexts = null;
        }
    }

    /// <summary>
    /// Initialize the MorboltGruopContoller
    /// </summary>
    /// <param name="numberOfBots">Number of bots.</param>
    public void Initialize(int numberOfBots)
    {
        m_MorbotContexts.Clear();

        // Every anchor is initialized before any bot is seated on it.
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            m_Anchors[i].Initialize();
        }

        // Resets the count so that OnNotify compares only this batch against numberOfBots.
        m_MorbotLoadedCounter = 0;
        m_NumberOfMorbots = numberOfBots;

        for (int i = 0; i < numberOfBots; i++)
        {
            MorbotContext morbotContx = (MorbotContext)Object.Instantiate(
                    Resources.Load<MorbotContext>(MORBOT_PREFAB_PATH)
                );

            int anchorIndex = -1;

            m_MorbotContexts.Add(morbotContx);
            // Without this registration, OnNotify would never see this bot's "PuppetLoaded"
            // notice.
            morbotContx.RegisterObserver(this);

            if (i == 0)
            {
                m_MorbotLeader = morbotContx;
                morbotContx.Load(MorbotContext.eMorbotType.LEADER, eMorebotStateId.INTRO_GROUND_IDLE_TO_SHOOT);

                anchorIndex = m_Anchors.IndexOf(m_LeaderAnchor);
            }
            else
            {
                // This is a coin flip: a value of 0.5 or above loads the left intro state, and
                // anything lower loads the right one.
                if (Random.Range(0f, 1f) >= 0.5f)
                {
                    morbotContx.Load(MorbotContext.eMorbotType.COMMON, eMorebotStateId.INTRO_SHOOT_STATE_LEFT);
                }
                else
                {
                    morbotContx.Load(MorbotContext.eMorbotType.COMMON, eMorebotStateId.INTRO_SHOOT_STATE_RIGHT);
                }

                // Draws again until the anchor is empty and is not the leader anchor. This loop
                // only ends if the free non-leader anchors are at least numberOfBots minus one.
                // For example, five anchors including the leader anchor allow at most five bots.
                anchorIndex = Random.Range(0, m_Anchors.Count);

                while (m_Anchors[anchorIndex].Morbot != null ||
                      anchorIndex == m_Anchors.IndexOf(m_LeaderAnchor))
                {
                    anchorIndex = Random.Range(0, m_Anchors.Count);
                }
            }

            // The anchor records the bot, and the bot is parented under the anchor's current
            // transform, so it moves with the anchor.
            m_Anchors[anchorIndex].Morbot = morbotContx.gameObject;
            morbotContx.transform.parent = m_Anchors[anchorIndex].CurrentTransform;
            morbotContx.transform.Reset();
        }

        // FindNextTrailOffBot returns early when a bot is already set, so the field is cleared
        // first to force a fresh pick.
        m_TrailOffBot = null;
        FindNextTrailOffBot();
    }

    /// <summary>
    /// Finds the next morbot the game will trail off
    /// </summary>
	public void FindNextTrailOffBot()
    {
        if (m_TrailOffBot != null)
            return;

        // With a single bot left, that bot is picked even if it is the leader.
        if (m_MorbotContexts.Count == 1)
        {
            m_TrailOffBot = m_MorbotContexts[0];
            return;
        }

        // Draws random indices until one is not the leader. Only index 0 was loaded as leader, so
        // with two or more bots this loop ends. With no bots, the field stays null.
        if (m_MorbotContexts.Count > 0)
        {
            bool found = false;
            int i = 0;

            while (!found)
            {
                i = Random.Range(0, m_MorbotContexts.Count);

                if (m_MorbotContexts[i].CurrentMorbotType != MorbotContext.eMorbotType.LEADER)
                    found = true;
            }

            m_TrailOffBot = m_MorbotContexts[i];
        }
    }

    /// <summary>
    /// The current trailing off morbot is not needed anymore.
    /// </summary>
    public void RemoveTrailOffBot()
    {
        if (m_TrailOffBot == null)
        {
            return;
        }

        // The bot leaves the list and its anchor is freed, so later picks and swaps ignore it.
        // This method does not destroy the bot's GameObject.
        m_MorbotContexts.Remove(m_TrailOffBot);

        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (m_Anchors[i].Morbot == m_TrailOffBot.gameObject)
            {
                m_Anchors[i].Morbot = null;
            }
        }

        m_TrailOffBot = null;
    }

    /// <summary>
    /// Updates the morbot anchors.
    /// </summary>
    /// <param name="ratio">Game completion ratio (SFX)</param>
    public void UpdateMorbotAnchors(float ratio)
    {
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            // Each anchor is told whether it holds the trail-off bot, and only that bot's sound
            // volume follows the ratio.
            m_Anchors[i].UpdateCurrentTransform(ratio, m_TrailOffBot != null && m_Anchors[i].Morbot == m_TrailOffBot.gameObject);

            if (m_Anchors[i].Morbot != null &&
               m_TrailOffBot != null &&
               m_Anchors[i].Morbot == m_TrailOffBot.gameObject)
            {
                m_Anchors[i].Morbot.GetComponent<MorbotContext>().UpdateSFXVolume(ratio);
            }
        }
    }

    public void TransitionBotsToDifferentAnchors()
    {
        // Reads m_TrailOffBot.gameObject, so a trail-off bot must be set. Empty anchors also count
        // as available, which means a swap can move a bot into an empty seat.
        List<int> availableAnchors = new List<int>();

        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (!m_Anchors[i].IsTransitioning &&
                m_Anchors[i].Morbot != m_TrailOffBot.gameObject)
            {
                availableAnchors.Add(i);
            }
        }

        // The first pick is removed before the second draw, so the two indices always differ. For
        // example, with anchors {0,2,3} available, the first draw might give 2, leaving {0,3}. A
        // second draw of 3 then swaps anchors 2 and 3.
        if (availableAnchors.Count >= 2)
        {
            int firstAnchorIndex = availableAnchors[Random.Range(0, availableAnchors.Count)];
            availableAnchors.Remove(firstAnchorIndex);

            int secondAnchorIndex = availableAnchors[Random.Range(0, availableAnchors.Count)];

            ChangeMorbotAnchors(m_Anchors[firstAnchorIndex], m_Anchors[secondAnchorIndex]);
        }
    }

    public void ResetAllAnchors()
    {
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            m_Anchors[i].GoBackToStartAnchor(ANCHORS_RESET_DURATION);
        }
    }

    #region Observer implementation

    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        base.OnNotify(aSubject, aArgs);

        if (aSubject is MorbotContext)
        {
            // Assumes every argument sent by a MorbotContext is an sNotification. Because the
            // check uses >=, every "PuppetLoaded" notice after the count is reached invokes the
            // callback again.
            if (((sNotification)aArgs).Key == "PuppetLoaded")
            {
                m_MorbotLoadedCounter++;

                if (m_MorbotLoadedCounter >= m_NumberOfMorbots)
                {
                    m_OnAllMorbotLoaded.SafeInvoke();
                }
            }
        }
    }

    #endregion

    #region External calls

    public void SetMorbotLeaderShootingAnimation()
    {
        m_MorbotLeader.SetCurrentState(eMorebotStateId.INTRO_SHOOT_STATE_GROUND);
    }

    /// <summary>
    /// Followers start in order at 0.5 seconds, each 0.35 seconds after the one before. Each one
    /// switches to FLYING 1.5 seconds after its own start. With three followers, they start at 0.5,
    /// 0.85 and 1.2 and fly at 2.0, 2.35 and 2.7. The leader's sequence starts at 2 seconds.
    /// </summary>
    public void TriggerAlertAnimations(bool isDisasterMachineLevel = false)
    {
        float timer = 0.5f;

        m_MorbotLeader.SetCurrentState(eMorebotStateId.INTRO_GROUND_LOOK_BACK_AND_RUN);

        for (int i = 0; i < m_MorbotContexts.Count; i++)
        {
            if (m_MorbotContexts[i] != m_MorbotLeader)
            {
                // Copies i so that each delayed lambda keeps the index from its own loop pass.
                int tempI = i;

                // Any follower state other than INTRO_SHOOT_STATE_LEFT goes to
                // INTRO_SHOOT_STATE_RIGHT_IDLE.
                if (m_MorbotContexts[tempI].CurrentState.StateId == eMorebotStateId.INTRO_SHOOT_STATE_LEFT)
                { 
                    CoroutineRunner.DelayedInvokation(() =>
                    {
                        m_MorbotContexts[tempI].SetCurrentState(eMorebotStateId.INTRO_SHOOT_STATE_LEFT_TO_RIGHT);
                    }, timer);
                }
                else
                {
                    CoroutineRunner.DelayedInvokation(() =>
                    {
                        m_MorbotContexts[tempI].SetCurrentState(eMorebotStateId.INTRO_SHOOT_STATE_RIGHT_IDLE);
                    }, timer);
                }

                CoroutineRunner.DelayedInvokation(() =>
                {
                    GetAnchorFromContext(m_MorbotContexts[tempI]).StartIntroSequence(
                        ANCHORS_INTRO_START_TO_END_DURATION, ANCHORS_INTRO_END_TO_GAME_START_DURATION);
                }, timer);

                CoroutineRunner.DelayedInvokation(() =>
                {
                    m_MorbotContexts[tempI].SetCurrentState(eMorebotStateId.FLYING);

                    if (m_MorbotContexts[tempI] == m_TrailOffBot)
                    {
                        m_MorbotContexts[tempI].PlayFlyingSFX();
                    }
                }, timer + ANCHORS_INTRO_START_TO_END_DURATION);

                timer += 0.35f;
            }
        }

        float leaderTimer = 2f;

        Debug.Log("[Morbot Visual] - Current Level Game Type: " + SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType.ToString());

        // The machine path needs both the flag and a DISASTER_MACHINE game type. In that case the
        // leader uses the 0.5-second leg and switches to FLYING_MACHINE at 2.5 seconds with the
        // run-out sound. Otherwise it switches to FLYING at 3.5 seconds.
        if (isDisasterMachineLevel && SingletonComponent<DisasterManager>.Instance.CurrentLevelData.GameType == GameEnums.eGameType.DISASTER_MACHINE)
        {
            CoroutineRunner.DelayedInvokation(() =>
            {
                m_LeaderAnchor.StartIntroSequence(LEADER_ANCHOR_INTRO_START_TO_END_DURATION, ANCHORS_INTRO_END_TO_GAME_START_DURATION);
            }, leaderTimer);

            CoroutineRunner.DelayedInvokation(() =>
            {
                m_MorbotLeader.SetCurrentState(eMorebotStateId.FLYING_MACHINE);

                AudioManager.Instance.PlaySFX("TRR_MB_RunOutWMachine", false, 0f, 1f);
            }, leaderTimer + LEADER_ANCHOR_INTRO_START_TO_END_DURATION);
        }
        else
        {
            CoroutineRunner.DelayedInvokation(() =>
            {
                m_LeaderAnchor.StartIntroSequence(
                    ANCHORS_INTRO_START_TO_END_DURATION, ANCHORS_INTRO_END_TO_GAME_START_DURATION);
            }, leaderTimer);

            CoroutineRunner.DelayedInvokation(() =>
            {
                m_MorbotLeader.SetCurrentState(eMorebotStateId.FLYING);

                if (m_MorbotLeader == m_TrailOffBot)
                {
                    m_MorbotLeader.PlayFlyingSFX();
                }
            }, leaderTimer + ANCHORS_INTRO_START_TO_END_DURATION);
        }

        // Empty anchors start their own intro immediately, with one-second legs.
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (m_Anchors[i].Morbot == null)
            {
                m_Anchors[i].StartIntroSequence(1f, 1f);
            }
        }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Searches the anchors in order and matches on the GameObject. If no anchor holds the bot, it
    /// logs an error and returns null.
    /// </summary>
    private MorbotAnchor GetAnchorFromContext(MorbotContext morbotContext)
    {
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (m_Anchors[i].Morbot == morbotContext.gameObject)
            {
                return m_Anchors[i];
            }
        }

        Debug.LogError("There is not anchor that contains this morbot context! " + morbotContext.name);

        return null;
    }

    /// <summary>
    /// Swaps the occupants of two anchors, and either anchor may be empty. Each bot that moves is
    /// reparented with its world position kept, has its local z set to zero, and is tweened to the
    /// new anchor's origin and to unit scale. Its destination anchor is marked as transitioning
    /// until the delayed reset runs.
    /// </summary>
    private void ChangeMorbotAnchors(MorbotAnchor anchor1, MorbotAnchor anchor2)
    {
        GameObject tempMorbot1 = anchor1.Morbot;

        GameObject tempMorbot2 = anchor2.Morbot;

        // Both anchors are cleared first so that a one-sided swap leaves the source anchor empty.
        anchor1.Morbot = null;
        anchor2.Morbot = null;

        if (tempMorbot1 != null)
        {
            tempMorbot1.transform.SetParent(anchor2.CurrentTransform, true);

            anchor2.IsTransitioning = true;
            anchor2.Morbot = tempMorbot1;

            Vector3 tempPos = tempMorbot1.transform.localPosition;
            tempPos.z = 0;
            tempMorbot1.transform.localPosition = tempPos;

            tempMorbot1.transform.DOLocalMove(Vector3.zero, Random.Range(TRANSITION_TIME_MIN, TRANSITION_TIME_MAX)).SetEase(Ease.OutCubic);
            tempMorbot1.transform.DOScale(Vector3.one, Random.Range(TRANSITION_TIME_MIN, TRANSITION_TIME_MAX));

            CoroutineRunner.DelayedInvokation(() => {
                anchor2.IsTransitioning = false;
            }, TRANSITION_TIME_MAX + 0.25f);
        }

        if (tempMorbot2 != null)
        {
            tempMorbot2.transform.SetParent(anchor1.CurrentTransform, true);

            anchor1.IsTransitioning = true;
            anchor1.Morbot = tempMorbot2;

            Vector3 tempPos = tempMorbot2.transform.localPosition;
            tempPos.z = 0;
            tempMorbot2.transform.localPosition = tempPos;

            tempMorbot2.transform.DOLocalMove(Vector3.zero, Random.Range(TRANSITION_TIME_MIN, TRANSITION_TIME_MAX)).SetEase(Ease.OutCubic);
            tempMorbot2.transform.DOScale(Vector3.one, Random.Range(TRANSITION_TIME_MIN, TRANSITION_TIME_MAX));

            CoroutineRunner.DelayedInvokation(() => {
                anchor1.IsTransitioning = false;
            }, TRANSITION_TIME_MAX + 0.25f);
        }
    }

    #endregion
}
