/*
 * Drives the disaster machine scene. ActivateAssets shows and initializes the machine controller
 * and picks a real or decoy machine from the saved mission index. PlayIntroSequence switches the
 * machine on after a random delay and starts the looping Morbot animations. PlayOutroSequence
 * retracts the machine, shakes it, plays the explosion sound and particles, and reports completion
 * after 3 seconds. DeactivateAssets switches off the controller and the Morbots and stops the
 * particles. The DisasterScene found in Awake supplies the city type for the save key, so it must
 * be found before ActivateAssets runs.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;

public class DisasterMachineVisualElements : AnimatedVisualElements
{
    /// <summary>
    /// Mission index that yields the real machine; every other index, including the default 0,
    /// yields a decoy.
    /// </summary>
    private const int MISSION_INDEX_AT_REAL_DISASTER_MACHINE = 7;

    public override GameEnums.eGameType GameType { get { return GameEnums.eGameType.DISASTER_MACHINE; } }

    [SerializeField]
    [Header("Disaster Machine Elements")]
    private DisasterMachineController m_DisasterMachineController;

    [SerializeField]
    private AnimationDataController.PlayerAnimationData m_MorbotLoopAnimation;

    [SerializeField]
    [Header("Morbots Elements")]
    private List<AnimationDataController> m_MorbotAnimators = new List<AnimationDataController>();
    
    [SerializeField]
    [Header("Outro Particles")]
    private List<ParticleSystem> m_ExplosionParticles = new List<ParticleSystem>();

    private DisasterScene m_DisasterScene;


    #region Initialization
    protected override void Awake()
    {
        m_DisasterScene = GetComponentInParent<DisasterScene>();

        base.Awake();
    }
    #endregion


    #region Destruction
    private void OnDestroy()
    {
        if (m_ExplosionParticles != null)
        {
            m_ExplosionParticles.Clear();
            m_ExplosionParticles = null;
        }
    }
    #endregion


    #region Intro/Outro
    public override void ActivateAssets()
    {
        m_DisasterMachineController.gameObject.SetActive(true);
        m_DisasterMachineController.Initialize();

        // Initialize the DisasterMachine type
        InitializeDisasterMachineType();
    }

    public override void PlayIntroSequence()
    {
        // One random delay feeds both the activation and its sound so they start together, for
        // example both at 2.1 s.
        float activationDelay = UnityEngine.Random.Range(1.5f, 2.5f);

        // Activate Machine
        CoroutineUtils.CoroutineRunner.DelayedInvokation(m_DisasterMachineController.ActivateMachine, activationDelay);
        AudioManager.Instance.PlayDelayedSfx(AudioLibrary.SFX.TRR_MM_WMActivate, activationDelay);

        // Play Morbot Animations
        for (int i = 0; i < m_MorbotAnimators.Count; ++i)
        {
            m_MorbotAnimators[i].gameObject.SetActive(true);
            m_MorbotAnimators[i].PlayAnimation(m_MorbotLoopAnimation);
        }

    }

    public override void PlayOutroSequence(Action outroAction)
    {
        base.PlayOutroSequence(outroAction);

        // Set to retract idle on the disaster machine
        m_DisasterMachineController.SetToRetractIdle();

        // Now, play the explosion animation over 3 seconds.
        m_DisasterMachineController.transform.DOShakePosition(3.0f, new Vector3(15, 15));
        AudioManager.Instance.PlaySFX(AudioLibrary.SFX.TRR_MM_WMExplosion);

        // Start All Particle Effects
        for (int i = 0; i < m_ExplosionParticles.Count; ++i)
        {
            // Play(true) also starts the child particle systems of each entry.
            m_ExplosionParticles[i].Play(true);
        }

        // Over the duration of 3 seconds, playing the final animations
        CoroutineUtils.CoroutineRunner.DelayedInvokation(OnOutroSequenceComplete, 3.0f);
    }
    #endregion


    #region Misc.
    public override void DeactivateAssets()
    {
        m_DisasterMachineController.gameObject.SetActive(false);

        // Stop Morbot Animations
        for (int i = 0; i < m_MorbotAnimators.Count; ++i)
        {
            // Morbots are only hidden here; the next intro switches them on and restarts their
            // animation.
            m_MorbotAnimators[i].gameObject.SetActive(false);
        }

        // Stop All Particle Effects
        for (int i = 0; i < m_ExplosionParticles.Count; ++i)
        {
            m_ExplosionParticles[i].Stop(true);
        }
    }

    void InitializeDisasterMachineType()
    {
        // The key is the CityType name passed through EnumToAssetName plus "CurrentMissionIndex";
        // a missing entry reads as 0.
        int currentMissionNumber = SaveManager.Instance.Load(m_DisasterScene.CityType.ToString().EnumToAssetName() + "CurrentMissionIndex", 0);

        // Based off of the current mission # determines the machine
        if (currentMissionNumber == MISSION_INDEX_AT_REAL_DISASTER_MACHINE)
        {
            m_DisasterMachineController.Type = DisasterMachineController.DisasterMachineType.REAL;
        }
        else
        {
            m_DisasterMachineController.Type = DisasterMachineController.DisasterMachineType.DECOY;
        }
    }
    #endregion

}
