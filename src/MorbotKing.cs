/*
 * Runs a multi-cycle Unity boss fight in which one health pool is split evenly across several
 * bots, and each depleted cycle strips an arm and switches to a faster attack set. Initialize
 * derives life and cycle from the bot count and index, anchors the parts, builds the actions,
 * attack sequences and phase lookup, then removes any arms already lost in earlier cycles.
 * StartMorbotKingBattle schedules PlayNextAttack; each finished sequence calls PlayIdle, which
 * schedules the next attack, so attacks chain through the current phase's list. HurtMorbotKing
 * drains cycle and total life, then either advances the phase or kills the king. Pending
 * delayed-call handles are kept so they can be cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Voiceovers.VoiceoverResources;
using CoroutineUtils;
using DG.Tweening;
using UnityEngine;

public class MorbotKing : MonoBehaviour
{
	/// <summary>
	/// Phase keys both m_AttackForState and m_AttackSpeedForState, so a new value needs entries in
	/// both or PlayNextAttack's dictionary lookups throw.
	/// </summary>
	public enum eMorbotPhase
	{
		ALL_PARTS,
		TWO_CANNONS_ONE_ARM,
		TWO_CANNONS
	}

	/// <summary>
	/// Passed to the obstacle controller; NONE marks drilling, taunt and intro data that place no
	/// obstacle.
	/// </summary>
	public enum eObstacleType
	{
		NONE,
		SMALL_SPEAR,
		MEDIUM_SPEAR,
		LARGE_SPEAR
	}

	protected const float PART_FALLING_SPEED = 400f;

	protected const float IN_BETWEEN_ATTACK_WAIT_DURATION = 0.75f;

	[Header("King Stats")]
	[SerializeField]
	protected int m_TotalHeathPerBot = 50;

	[SerializeField]
	protected MorbotKingActions m_Actions;

	[Header("King Part Placement")]
	[SerializeField]
	protected List<MorbotKingPart> m_ChildParts = new List<MorbotKingPart>();

	[Header("King Attack Parts")]
	[SerializeField]
	protected List<MorbotKingPart> m_AttackParts = new List<MorbotKingPart>();

	[Header("King Detachable Parts")]
	[SerializeField]
	protected MorbotKingPart m_RightArm;

	[SerializeField]
	protected MorbotKingPart m_LeftArm;

	[SerializeField]
	protected MorbotKingPart m_RightCannon;

	[SerializeField]
	protected MorbotKingPart m_LeftCannon;

	[SerializeField]
	protected Transform m_PartFinalDestination;

	[Header("King Controllers")]
	[SerializeField]
	protected MorbotsObstacleController m_ObstacleController;

	[SerializeField]
	[Header("King VFX")]
	protected ParticleSystem m_DeathExplosion;

	[SerializeField]
	protected ParticleSystem m_PartLossExplosion;

	[SerializeField]
	protected ParticleSystem m_LightningExplosion;

	[SerializeField]
	protected List<ParticleSystem> m_IntroDust = new List<ParticleSystem>();

	[SerializeField]
	protected Renderer m_PlasmaAura;

	[SerializeField]
	protected Color m_LightHitColor;

	[Header("King SFX")]
	[SerializeField]
	protected AudioClip m_TauntSFX;

	[SerializeField]
	protected AudioClip m_HurtSFX;

	[SerializeField]
	protected AudioClip m_LosePartSFX;

	[SerializeField]
	protected AudioClip m_FinalExplosionSFX;

	/// <summary>
	/// These counters are set by Initialize; the initial values only matter if it is never called.
	/// </summary>
	protected int m_TotalCycles = 1;

	protected int m_TotalLife = 50;

	protected int m_CurrentLife = 50;

	protected int m_CurrentCycleLife = 50;

	protected int m_CurrentCycle = 1;

	/// <summary>
	/// Defaults to ALL_PARTS, which SetStartingState overrides only for later cycles.
	/// </summary>
	protected eMorbotPhase m_CurrentPhase;

	/// <summary>
	/// Written by LosePart and read by OnPartLost once the fall tween ends, so it holds the most
	/// recently lost part's landing point.
	/// </summary>
	protected Vector3 m_PartExplosionPosition;

	/// <summary>
	/// Replaced on every PlayIdle; cancelled at cycle end so no attack starts after the king is
	/// hurt out of a cycle.
	/// </summary>
	protected IEnumerator m_IdleCoroutine;

	protected IEnumerator m_DeathCoroutine;

	protected IEnumerator m_PartLossCoroutine;

	/// <summary>
	/// Holds the delayed PlayProjectileVFX call from StartObstacleSequence.
	/// </summary>
	protected IEnumerator m_ShakeCoroutine;

	/// <summary>
	/// Round-robin position in the current phase's list; it is not reset on phase change,
	/// PlayNextAttack wraps it instead.
	/// </summary>
	protected int m_CurrentAttackIndex;

	protected MorbotKingAttacks.AttackSequence m_CurrentAttackSequence;

	protected MorbotKingAttacks.AttackSequence m_2Drills2CannonsAlternateA;

	protected MorbotKingAttacks.AttackSequence m_2Drills2CannonsAlternateB;

	protected MorbotKingAttacks.AttackSequence m_2DrillsFocus;

	protected MorbotKingAttacks.AttackSequence m_CannonOnlyLargeSpears;

	protected MorbotKingAttacks.AttackSequence m_CannonOnlyRush;

	protected MorbotKingAttacks.AttackSequence m_DrillAndCannonAlternateA;

	protected MorbotKingAttacks.AttackSequence m_DrillAndCannonAlternateB;

	protected MorbotKingAttacks.AttackSequence m_DrillAndCannonAlternateC;

	protected MorbotKingAttacks.AttackSequence m_TauntAttackSequence;

	protected MorbotKingAttacks.AttackSequence m_ActivationSequence;

	/// <summary>
	/// Filled with Add in CreateAttackDictionary, so Initialize must run only once or the duplicate
	/// keys throw.
	/// </summary>
	protected Dictionary<eMorbotPhase, List<MorbotKingAttacks.AttackSequence>> m_AttackForState = new Dictionary<eMorbotPhase, List<MorbotKingAttacks.AttackSequence>>();

	/// <summary>
	/// Speed passed to StartAttackSequence, rising from 1.25 to 2 to 2.75 as arms are lost.
	/// </summary>
	protected Dictionary<eMorbotPhase, float> m_AttackSpeedForState = new Dictionary<eMorbotPhase, float>
	{
		{
			eMorbotPhase.ALL_PARTS,
			1.25f
		},
		{
			eMorbotPhase.TWO_CANNONS_ONE_ARM,
			2f
		},
		{
			eMorbotPhase.TWO_CANNONS,
			2.75f
		}
	};

	/// <summary>
	/// Cached once in Initialize so each tint update does not search the hierarchy.
	/// </summary>
	private BudgeAnimationCurveSprite[] m_Sprites;

	/// <summary>
	/// Tween value from 0 (white) to 1 (m_LightHitColor) used by OnLightHitAnimationUpdate.
	/// </summary>
	private float m_CurrentColorRatio;

	/// <summary>
	/// Stops StartMorbotKingBattle from scheduling a second attack loop; cleared at cycle end so
	/// the next cycle can start one.
	/// </summary>
	private bool m_IsBattleStarted;

	/// <summary>
	/// Set only by the voice-over completion callback, so the hint is requested on every attack
	/// until one finishes.
	/// </summary>
	private bool m_VOHintDrillPlayed;

	private bool m_VOHintKingHurtPlayed;

	/// <summary>
	/// Suffix for the tag-team hint: calls play 1, then 2, after which the post-increment reaches 3
	/// and it wraps to 1.
	/// </summary>
	private int m_TagTeamCount = 1;

	/// <summary>
	/// Cancels pending delayed calls so none runs against this destroyed object.
	/// </summary>
	protected void OnDestroy()
	{
		if (m_IdleCoroutine != null)
		{
			CoroutineRunner.CancelInvocation(m_IdleCoroutine);
		}
		if (m_PartLossCoroutine != null)
		{
			CoroutineRunner.CancelInvocation(m_PartLossCoroutine);
		}
		if (m_DeathCoroutine != null)
		{
			CoroutineRunner.CancelInvocation(m_DeathCoroutine);
		}
		if (m_ShakeCoroutine != null)
		{
			CoroutineRunner.CancelInvocation(m_ShakeCoroutine);
		}
	}

	/// <summary>
	/// Order matters: actions must exist before CreateAttacks looks them up, sequences before the
	/// dictionary is filled, and parts before SetStartingState removes some.
	/// </summary>
	public void Initialize(int numberOfBots = 1, int currentBotIndex = 0)
	{
		m_TotalLife = m_TotalHeathPerBot * numberOfBots;
		// Worked example: 3 bots, index 1 gives total 150, current life 150 - 50 = 100, and
		// current cycle 3 - 1 = 2.
		m_CurrentLife = m_TotalLife - currentBotIndex * m_TotalHeathPerBot;
		m_TotalCycles = numberOfBots;
		m_CurrentCycle = m_TotalCycles - currentBotIndex;
		PlaceParts();
		InitializeActions();
		CreateAttacks();
		CreateAttackDictionary();
		m_ObstacleController.Initialize();
		// Copies the material so fading the aura does not change the shared asset or other
		// renderers.
		m_PlasmaAura.material = new Material(m_PlasmaAura.material);
		Color color = m_PlasmaAura.material.color;
		// Aura starts invisible; PlayProjectileVFX fades it in and back out.
		color.a = 0f;
		m_PlasmaAura.material.color = color;
		m_Sprites = GetAllSprites();
		SetStartingState();
	}

	public void PlayOfflineAnimation()
	{
		PlayAction(MorbotKingAction.eMorbotKingAction.IDLE, m_ChildParts, true);
	}

	public void PlayTauntAnimation(Action onComplete)
	{
		AudioManager.Instance.PlaySFX(m_TauntSFX);
		// After 0.7 s the taunt sequence runs activation, intro drilling and taunt at speed 1; the
		// dust stops 1 s after it starts.
		CoroutineRunner.DelayedInvokation(delegate
		{
			m_TauntAttackSequence.StartAttackSequence(onComplete, 1f);
			CoroutineRunner.DelayedInvokation(StopIntroParticles, 1f);
			MiniGameCameraHandler.Instance.ShakeCamera(1f);
		}, 0.7f);
	}

	public void StartObstacleSequence(GameEnums.eLane lane, eObstacleType type)
	{
		MiniGameCameraHandler.Instance.ShakeCamera(0.3f);
		m_ObstacleController.PutObstacleOnLane(lane, type, this);
		// The aura flash and stronger shake follow the placement by 0.8 s.
		m_ShakeCoroutine = CoroutineRunner.DelayedInvokation(PlayProjectileVFX, 0.8f);
	}

	public void StartMorbotKingBattle()
	{
		if (!m_IsBattleStarted)
		{
			m_IsBattleStarted = true;
			UpdateMorbotKingLifeBar();
			// Each cycle's life resets to the full per-bot amount here, while m_CurrentLife
			// carries over across cycles.
			m_CurrentCycleLife = m_TotalHeathPerBot;
			// The first attack waits 2 s; later ones are chained through PlayIdle.
			m_IdleCoroutine = CoroutineRunner.DelayedInvokation(PlayNextAttack, 2f);
		}
	}

	public void HurtMorbotKing(int damageDone)
	{
		AudioManager.Instance.PlaySFX(m_HurtSFX);
		m_CurrentCycleLife -= damageDone;
		m_CurrentLife -= damageDone;
		m_LightningExplosion.Play();
		// Cycle depleted: stop the running sequence and pending attack and clear obstacles before
		// changing phase.
		if (m_CurrentCycleLife <= 0)
		{
			if (m_CurrentAttackSequence != null)
			{
				m_CurrentAttackSequence.CancelAttackSequence();
			}
			if (m_IdleCoroutine != null)
			{
				CoroutineRunner.CancelInvocation(m_IdleCoroutine);
			}
			m_ObstacleController.DestroyAllActiveObstacle();
			m_CurrentCycle--;
			// Example with 3 bots from index 0: cycle 3 drops to 2, SetNextState drops the right
			// arm and the phase becomes TWO_CANNONS_ONE_ARM.
			if (m_CurrentCycle > 0)
			{
				VOController.PlayVoiceOver("MISSION_HINT_KING_SEQUENCE_TAG_TEAM_" + m_TagTeamCount++, null);
				if (m_TagTeamCount >= 3)
				{
					m_TagTeamCount = 1;
				}
				// Lets StartMorbotKingBattle start a fresh attack loop for the next cycle.
				m_IsBattleStarted = false;
				SetNextState();
				PlayAction(MorbotKingAction.eMorbotKingAction.HURT, m_AttackParts, true);
			}
			else
			{
				// Last cycle exhausted, so the king dies instead of changing phase.
				KillMorbot();
			}
		}
		else
		{
			PlayLightHitAnimation();
			// The hint is requested on every non-fatal hit until its completion callback sets the
			// flag.
			if (!m_VOHintKingHurtPlayed)
			{
				VOController.PlayVoiceOver("MISSION_HINT_KING_2", VOKingHurtDone);
			}
		}
		// Progress as a fraction of the whole pool, e.g. 100 / 150 ≈ 0.67 after the first of three
		// cycles.
		GameUI.Instance.UpdateMission((float)m_CurrentLife / (float)m_TotalLife);
	}

	public void StartWalkCycle()
	{
		PlayWalkCycle();
	}

	public void StartDeathSequence()
	{
		AudioManager.Instance.PlaySFX("TRR_MB_KingExplodesFinal");
		PlayAction(MorbotKingAction.eMorbotKingAction.SHUT_DOWN, m_ChildParts, true);
		// The death explosion is stopped 2 s after the shutdown action starts.
		m_DeathCoroutine = CoroutineRunner.DelayedInvokation(delegate
		{
			m_DeathExplosion.Stop();
		}, 2f);
	}

	public void UpdateMorbotKingLifeBar()
	{
		GameUI.Instance.UpdateMission((float)m_CurrentLife / (float)m_TotalLife);
	}

	protected BudgeAnimationCurveSprite[] GetAllSprites()
	{
		return GetComponentsInChildren<BudgeAnimationCurveSprite>(true);
	}

	protected void PlayLightHitAnimation()
	{
		// Tweens the ratio 0 to 1 in 0.15 s with 4 yoyo loops, so it pulses twice over 0.6 s and
		// ends back at 0 (white).
		DOTween.To(delegate(float x)
		{
			m_CurrentColorRatio = x;
		}, 0f, 1f, 0.15f).SetEase(Ease.Linear).OnUpdate(OnLightHitAnimationUpdate)
			.SetLoops(4, LoopType.Yoyo);
		// Horizontal-only shake for 0.35 s alongside the tint.
		base.transform.DOShakePosition(0.35f, new Vector3(-95f, 0f), 20).SetEase(Ease.Linear);
	}

	protected void OnLightHitAnimationUpdate()
	{
		Color color = Color.Lerp(Color.white, m_LightHitColor, m_CurrentColorRatio);
		for (int count = m_Sprites.Length, i = 0; i < count; i++)
		{
			m_Sprites[i].color = color;
		}
	}

	protected void PlayProjectileVFX()
	{
		MiniGameCameraHandler.Instance.ShakeCamera(0.6f);
		// Two yoyo loops fade the aura to full over 0.5 s and back, ending invisible after 1 s.
		m_PlasmaAura.material.DOFade(1f, 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
	}

	protected void PlayIntroParticles()
	{
		for (int i = 0; i < m_IntroDust.Count; i++)
		{
			m_IntroDust[i].Play();
		}
	}

	protected void StopIntroParticles()
	{
		for (int i = 0; i < m_IntroDust.Count; i++)
		{
			m_IntroDust[i].Stop();
		}
	}

	protected void KillMorbot()
	{
		AudioManager.Instance.PlaySFX(m_FinalExplosionSFX);
		PlayAction(MorbotKingAction.eMorbotKingAction.DEATH, m_AttackParts, true);
		m_DeathExplosion.Play();
		TriggerWinningState();
	}

	/// <summary>
	/// Reparents the part to the king so it leaves its anchor. Animated parts fall at 400 units per
	/// second to the ground height and then explode; others vanish at once through zero scale, as
	/// SetStartingState needs. The lose-part sound plays in both cases.
	/// </summary>
	protected void LosePart(MorbotKingPart part, bool animate = true)
	{
		part.transform.parent = base.transform;
		part.DestroyPart();
		if (animate)
		{
			m_PartExplosionPosition = new Vector3(part.transform.position.x, m_PartFinalDestination.position.y, part.transform.position.z);
			// SetSpeedBased makes 400 a speed rather than a duration, so longer falls take longer.
			part.transform.DOMove(m_PartExplosionPosition, 400f, false).SetSpeedBased<Tweener>().SetEase(Ease.Linear)
				.OnComplete(delegate
				{
					OnPartLost(part);
				});
		}
		else
		{
			part.transform.localScale = Vector3.zero;
		}
		AudioManager.Instance.PlaySFX(m_LosePartSFX);
	}

	protected void OnPartLost(MorbotKingPart part)
	{
		// The explosion is placed 50 units below the landing point.
		m_PartLossExplosion.transform.position = m_PartExplosionPosition + new Vector3(0f, -50f);
		m_PartLossExplosion.Play();
		part.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBounce);
		// The winning state is entered only after the part has landed.
		TriggerWinningState();
	}

	protected void TriggerWinningState()
	{
		GamePlayContext.Instance.SetCurrentState(eGamePlayStateID.WINNING);
	}

	/// <summary>
	/// Removes arms already lost by earlier bots without animation. Example with 3 bots at index 2:
	/// cycle 1 drops both arms, giving TWO_CANNONS. With fewer than 3 cycles, cycle 1 drops only
	/// the right arm. The first cycle keeps ALL_PARTS.
	/// </summary>
	protected void SetStartingState()
	{
		if (m_TotalCycles >= 3)
		{
			switch (m_CurrentCycle)
			{
			case 2:
				LosePart(m_RightArm, false);
				m_CurrentPhase = eMorbotPhase.TWO_CANNONS_ONE_ARM;
				break;
			case 1:
				LosePart(m_RightArm, false);
				LosePart(m_LeftArm, false);
				m_CurrentPhase = eMorbotPhase.TWO_CANNONS;
				break;
			}
		}
		else if (m_CurrentCycle == 1)
		{
			LosePart(m_RightArm, false);
			m_CurrentPhase = eMorbotPhase.TWO_CANNONS_ONE_ARM;
		}
	}

	/// <summary>
	/// Runs after m_CurrentCycle is decremented, so the cases test the new cycle. With at least 3
	/// total cycles, any value other than 2 or 1 loses no part and triggers winning directly.
	/// </summary>
	protected void SetNextState()
	{
		bool partLost = false;
		if (m_TotalCycles >= 3)
		{
			switch (m_CurrentCycle)
			{
			case 2:
				partLost = true;
				LosePart(m_RightArm);
				m_CurrentPhase = eMorbotPhase.TWO_CANNONS_ONE_ARM;
				break;
			case 1:
				partLost = true;
				LosePart(m_LeftArm);
				m_CurrentPhase = eMorbotPhase.TWO_CANNONS;
				break;
			}
		}
		else
		{
			partLost = true;
			LosePart(m_RightArm);
			m_CurrentPhase = eMorbotPhase.TWO_CANNONS_ONE_ARM;
		}
		if (!partLost)
		{
			TriggerWinningState();
		}
	}

	protected void PlayNextAttack()
	{
		List<MorbotKingAttacks.AttackSequence> list = m_AttackForState[m_CurrentPhase];
		// The carried index can exceed a shorter list; e.g. index 3 after three ALL_PARTS attacks
		// wraps to 0 for the two TWO_CANNONS sequences.
		if (m_CurrentAttackIndex > list.Count - 1)
		{
			m_CurrentAttackIndex = 0;
		}
		m_CurrentAttackSequence = list[m_CurrentAttackIndex];
		// PlayIdle as the completion callback is what keeps the attack loop going.
		m_CurrentAttackSequence.StartAttackSequence(PlayIdle, m_AttackSpeedForState[m_CurrentPhase]);
		m_CurrentAttackIndex++;
		if (!m_VOHintDrillPlayed)
		{
			VOController.PlayVoiceOver("MISSION_HINT_KING_1", VOHintDrillDone);
		}
	}

	protected void PlayIdle()
	{
		// Pause between attacks before the next sequence starts.
		m_IdleCoroutine = CoroutineRunner.DelayedInvokation(PlayNextAttack, 0.75f);
	}

	protected void PlaceParts()
	{
		for (int i = 0; i < m_ChildParts.Count; i++)
		{
			MorbotKingPart morbotKingPart = m_ChildParts[i];
			morbotKingPart.InitializePart(this);
			// If no object has the anchor name, the part stays where it is and gets no offset.
			GameObject gameObject = GameObject.Find(morbotKingPart.AnchorID);
			if (gameObject != null)
			{
				morbotKingPart.transform.parent = gameObject.transform;
				// The offset is added after reparenting, so it is relative to the anchor.
				morbotKingPart.transform.localPosition += morbotKingPart.AnchorOffset;
			}
		}
	}

	protected void InitializeActions()
	{
		m_Actions.Initiliaze();
	}

	protected void PlayAction(MorbotKingAction.eMorbotKingAction actionType, List<MorbotKingPart> parts, bool forceStop = false)
	{
		MorbotKingAction action = m_Actions.GetAction(actionType);
		for (int i = 0; i < parts.Count; i++)
		{
			if (forceStop)
			{
				// Stops the part first so the new action replaces whatever it was playing.
				parts[i].StopPart();
			}
			parts[i].ActivatePart(action, null, 1f);
		}
	}

	protected void PlayWalkCycle()
	{
		MorbotKingAction action = m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK);
		for (int i = 0; i < m_ChildParts.Count; i++)
		{
			MorbotKingPart morbotKingPart = m_ChildParts[i];
			// Parts already walking are skipped so their walk is not restarted mid-cycle.
			if (!morbotKingPart.IsPartPlayingAction(MorbotKingAction.eMorbotKingAction.WALK))
			{
				morbotKingPart.ActivatePart(action, null, 1f);
			}
		}
	}

	protected void CreateAttackDictionary()
	{
		m_AttackForState.Add(eMorbotPhase.ALL_PARTS, new List<MorbotKingAttacks.AttackSequence>());
		m_AttackForState[eMorbotPhase.ALL_PARTS].Add(m_2Drills2CannonsAlternateA);
		m_AttackForState[eMorbotPhase.ALL_PARTS].Add(m_2Drills2CannonsAlternateB);
		m_AttackForState[eMorbotPhase.ALL_PARTS].Add(m_2DrillsFocus);
		m_AttackForState.Add(eMorbotPhase.TWO_CANNONS_ONE_ARM, new List<MorbotKingAttacks.AttackSequence>());
		m_AttackForState[eMorbotPhase.TWO_CANNONS_ONE_ARM].Add(m_DrillAndCannonAlternateA);
		m_AttackForState[eMorbotPhase.TWO_CANNONS_ONE_ARM].Add(m_DrillAndCannonAlternateB);
		m_AttackForState[eMorbotPhase.TWO_CANNONS_ONE_ARM].Add(m_DrillAndCannonAlternateC);
		m_AttackForState.Add(eMorbotPhase.TWO_CANNONS, new List<MorbotKingAttacks.AttackSequence>());
		m_AttackForState[eMorbotPhase.TWO_CANNONS].Add(m_CannonOnlyRush);
		m_AttackForState[eMorbotPhase.TWO_CANNONS].Add(m_CannonOnlyLargeSpears);
	}

	protected void CreateAttacks()
	{
		// Each entry pairs parts, a main action, a second action and an obstacle type; the same
		// data objects are shared across several sequences.
		MorbotKingAttacks.AttackSequenceData drillAttackLeft = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.DRILLING_LEFT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.NONE);
		MorbotKingAttacks.AttackSequenceData drillAttackRight = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.DRILLING_RIGHT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.NONE);
		MorbotKingAttacks.AttackSequenceData smallSpearLeft = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.SHOOTING_LEFT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.SMALL_SPEAR);
		MorbotKingAttacks.AttackSequenceData smallSpearRight = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.SHOOTING_RIGHT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.SMALL_SPEAR);
		MorbotKingAttacks.AttackSequenceData largeSpearLeft = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.SHOOTING_LEFT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.LARGE_SPEAR);
		MorbotKingAttacks.AttackSequenceData largeSpearRight = new MorbotKingAttacks.AttackSequenceData(m_AttackParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.SHOOTING_RIGHT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALK), eObstacleType.LARGE_SPEAR);
		MorbotKingAttacks.AttackSequenceData taunt = new MorbotKingAttacks.AttackSequenceData(m_ChildParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.TAUNT), m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.WALKING_BACKWARDS), eObstacleType.NONE);
		MorbotKingAttacks.AttackSequenceData introDrilling = new MorbotKingAttacks.AttackSequenceData(m_ChildParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.INTRO_DRILLING), null, eObstacleType.NONE);
		MorbotKingAttacks.AttackSequenceData activation = new MorbotKingAttacks.AttackSequenceData(m_ChildParts, m_Actions.GetAction(MorbotKingAction.eMorbotKingAction.ACTIVATION), null, eObstacleType.NONE);
		// The intro runs activation, then drilling, then the taunt, which pairs with walking
		// backwards.
		m_TauntAttackSequence = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData> { activation, introDrilling, taunt });
		// The sequence lists run in the order written; repeated entries are the same data object
		// reused.
		m_2Drills2CannonsAlternateA = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			drillAttackLeft,
			drillAttackRight,
			largeSpearRight,
			largeSpearLeft,
			drillAttackLeft,
			smallSpearLeft
		});
		m_2Drills2CannonsAlternateB = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			drillAttackLeft,
			smallSpearLeft,
			smallSpearRight,
			drillAttackRight,
			smallSpearRight,
			smallSpearLeft
		});
		m_2DrillsFocus = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			smallSpearLeft,
			smallSpearRight,
			drillAttackRight,
			drillAttackLeft,
			drillAttackRight,
			smallSpearRight,
			smallSpearLeft
		});
		m_CannonOnlyLargeSpears = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			largeSpearLeft,
			largeSpearRight,
			largeSpearLeft,
			largeSpearRight,
			largeSpearLeft,
			largeSpearLeft
		});
		m_CannonOnlyRush = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			smallSpearLeft,
			smallSpearRight,
			largeSpearLeft,
			smallSpearRight,
			smallSpearLeft,
			largeSpearRight,
			largeSpearLeft
		});
		m_DrillAndCannonAlternateA = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			drillAttackLeft,
			drillAttackLeft,
			largeSpearLeft,
			largeSpearRight,
			smallSpearRight,
			smallSpearLeft,
			smallSpearRight,
			smallSpearLeft
		});
		m_DrillAndCannonAlternateB = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			drillAttackLeft,
			smallSpearLeft,
			smallSpearRight,
			smallSpearLeft,
			drillAttackLeft,
			smallSpearLeft,
			smallSpearRight,
			smallSpearLeft,
			drillAttackLeft
		});
		m_DrillAndCannonAlternateC = new MorbotKingAttacks.AttackSequence(new List<MorbotKingAttacks.AttackSequenceData>
		{
			drillAttackLeft,
			drillAttackLeft,
			largeSpearLeft,
			smallSpearRight,
			smallSpearRight,
			largeSpearLeft,
			drillAttackLeft
		});
	}

	private void VOKingHurtDone(VoiceoverResource vo)
	{
		// Set once the hurt hint finishes so HurtMorbotKing stops requesting it.
		m_VOHintKingHurtPlayed = true;
	}

	private void VOHintDrillDone(VoiceoverResource vo)
	{
		// Set once the drill hint finishes so PlayNextAttack stops requesting it.
		m_VOHintDrillPlayed = true;
	}
}
