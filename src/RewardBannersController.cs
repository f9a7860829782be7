/*
 * Shows a reward banner for a city level: silver in normal mode and gold when DisasterManager
 * reports hard mode. The first time a level's banner is shown, the code saves a per-level flag and
 * plays voice-over and a sound effect. It then runs the show animation before revealing the icon
 * and switching to the idle animation. On later calls it skips straight to the icon and idle
 * animation. The icon sprite name is the level's prefix plus a tier suffix. The saved flag is
 * keyed only by level, so silver and gold read and write the same key.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardBannersController : MonoBehaviour
{
    /// <summary>
    /// The icon sprite name joins a prefix with a tier suffix. For example, FROSTBURG with the
    /// silver suffix gives "AvalancheSilverIcon". A nonzero level missing from this map throws
    /// KeyNotFoundException in ShowSilverIcon or ShowGoldIcon.
    /// </summary>
    readonly Dictionary<GameEnums.eLevel, string> LEVEL_ICON_PREFIX = new Dictionary<GameEnums.eLevel, string>()
	{
		{ GameEnums.eLevel.GRIFFIN_ROCK, "Volcano" },
        { GameEnums.eLevel.FROSTBURG, "Avalanche" },
		{ GameEnums.eLevel.SEAWEED_TOWN, "Tsunami" },
		{ GameEnums.eLevel.TECHNOPOLIS, "Tornado" }
	}
	;
    const string SILVER_ICON_SUFFIX = "SilverIcon";
    const string GOLD_ICON_SUFFIX = "GoldIcon";

    [Header("Silver Banner")]
    [SerializeField]
    protected AlriLix
        m_SilverBannerIcon;

    [SerializeField]
    [Header("Gold Banner")]
    protected AlriLix
        m_GoldBannerIcon;

	[SerializeField]
   	[Header("Animated Silver Banner")]
	private AnimationDataController
		m_SilverBannerAnimationController;

    [SerializeField]
    [Header("Animated Gold Banner")]
   	private AnimationDataController
   		m_GoldBannerAnimationController;
    
   	[SerializeField]
   	[Header("Animation Datas")]
   	private AnimationDataController.PlayerAnimationData
   		m_ShowAnimation = null;	

    [SerializeField]
	private AnimationDataController.PlayerAnimationData
		m_IdleAnimation = null;		

    private void Awake()
    {
        // All four objects start hidden, so only the banner chosen by ActivateBanner becomes
        // visible.
        m_SilverBannerIcon.gameObject.SetActive(false);
        m_GoldBannerIcon.gameObject.SetActive(false);
        m_SilverBannerAnimationController.gameObject.SetActive(false);
        m_GoldBannerAnimationController.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mode is read at call time from DisasterManager. onBannerDisplayed is invoked once the
	/// banner icon is shown.
	/// </summary>
	public void ActivateBanner(Action onBannerDisplayed,GameEnums.eLevel level = GameEnums.eLevel.NONE)
    {               
        if (!SingletonComponent<DisasterManager>.Instance.HardModeActive)
            ActivateSilverBanner(level,onBannerDisplayed);
        else
            ActivateGoldBanner(level,onBannerDisplayed);
	}

    void ActivateSilverBanner(GameEnums.eLevel cityType,System.Action onBannerDisplayed)
    {
        m_SilverBannerAnimationController.gameObject.SetActive(true);
        // Levels that have no save key always take this first-time branch, because
        // CheckIsBannerRewarded returns false for them and SaveRewardedBanner stores nothing.
        if (!CheckIsBannerRewarded(cityType))
        {
            SaveRewardedBanner(cityType);
            
            // If Cody is already on screen, the voice-over plays at once. Otherwise Cody enters in
            // the HAPPY state, and the voice-over waits until that finishes.
            if (MainMenuContext.Instance.Cody.IsCodyIn)
                VOController.PlayVoiceOver("NEW_BANNER", null);
            else
                MainMenuContext.Instance.Cody.PlayIn(CodyController.eCodyState.HAPPY, () =>
                {
                    VOController.PlayVoiceOver("NEW_BANNER", null);
                });

            AudioManager.Instance.PlaySFX("TRR_PayOff_SilverBadge");
            // On a first reward, onBannerDisplayed runs only after the show animation completes,
            // so it fires later than ActivateBanner returns.
            m_SilverBannerAnimationController.PlayAnimation(m_ShowAnimation, () =>
            {
                ShowSilverIcon(cityType);
                m_SilverBannerAnimationController.PlayAnimation(m_IdleAnimation,null,true);
                onBannerDisplayed.SafeInvoke();
            });
        }
        else
        {
            // For an already rewarded level there is no sound or show animation, and
            // onBannerDisplayed runs before ActivateBanner returns.
            ShowSilverIcon(cityType);
            m_SilverBannerAnimationController.PlayAnimation(m_IdleAnimation, null, true);
            onBannerDisplayed.SafeInvoke();
        }
    }

    void ActivateGoldBanner(GameEnums.eLevel cityType,System.Action onBannerDisplayed)
    {       
        m_GoldBannerAnimationController.gameObject.SetActive(true);
        if (!CheckIsBannerRewarded(cityType))
        {
            SaveRewardedBanner(cityType);
            // Unlike the silver path, the voice-over plays directly without checking whether Cody
            // is on screen.
            VOController.PlayVoiceOver("NEW_BANNER", null);
            AudioManager.Instance.PlaySFX("TRR_PayOff_GoldBadge");
            m_GoldBannerAnimationController.PlayAnimation(m_ShowAnimation, () =>
            {
                ShowGoldIcon(cityType);
                m_GoldBannerAnimationController.PlayAnimation(m_IdleAnimation, null, true);
                onBannerDisplayed.SafeInvoke();
            });
        }
        else
        {
            ShowGoldIcon(cityType);
            m_GoldBannerAnimationController.PlayAnimation(m_IdleAnimation, null, true);
            onBannerDisplayed.SafeInvoke();
        }
    }

    void ShowSilverIcon(GameEnums.eLevel cityType)
    {
        // A level whose value is 0 keeps the sprite the icon already has, but the icon is still
        // shown.
        if (cityType != 0)
        {
            m_SilverBannerIcon.CurrentSprite = LEVEL_ICON_PREFIX[cityType] + SILVER_ICON_SUFFIX;
            m_SilverBannerIcon.Refresh();
        }

        m_SilverBannerIcon.gameObject.SetActive(true);
    }

    void ShowGoldIcon(GameEnums.eLevel cityType)
    {
        if (cityType != 0)
        {
            m_GoldBannerIcon.CurrentSprite = LEVEL_ICON_PREFIX[cityType] + GOLD_ICON_SUFFIX;
            m_GoldBannerIcon.Refresh();
        }
        
        m_GoldBannerIcon.gameObject.SetActive(true);
    }

    bool CheckIsBannerRewarded(GameEnums.eLevel cityType)
    {
        bool isBannerRewarded = false;
        // Any level not listed leaves the result false. For example, the default NONE is treated
        // as new on every call.
        switch (cityType)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                isBannerRewarded = SaveManager.Instance.Load<bool>("GriffinRockBannerRewarded");
                break;
            case GameEnums.eLevel.SEAWEED_TOWN:
                isBannerRewarded = SaveManager.Instance.Load<bool>("SeaweedTownBannerRewarded");
                break;
            case GameEnums.eLevel.FROSTBURG:
                isBannerRewarded = SaveManager.Instance.Load<bool>("FrostburgBannerRewarded");
                break;
            case GameEnums.eLevel.TECHNOPOLIS:
                isBannerRewarded = SaveManager.Instance.Load<bool>("TechnopolisBannerRewarded");
                break;
        }
        return isBannerRewarded;
    }

    void SaveRewardedBanner(GameEnums.eLevel cityType)
    {
        // Once a flag is written as true, nothing in this class sets it back.
        switch (cityType)
        {
            case GameEnums.eLevel.GRIFFIN_ROCK:
                SaveManager.Instance.Save("GriffinRockBannerRewarded", true);
                break;
            case GameEnums.eLevel.SEAWEED_TOWN:
                SaveManager.Instance.Save("SeaweedTownBannerRewarded", true);
                break;
            case GameEnums.eLevel.FROSTBURG:
                SaveManager.Instance.Save("FrostburgBannerRewarded", true);
                break;
            case GameEnums.eLevel.TECHNOPOLIS:
                SaveManager.Instance.Save("TechnopolisBannerRewarded", true);
                break;
        }
    }
}
