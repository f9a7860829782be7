/*
 * Drives a portal loading screen. Show records the objective from the flow parameters. The show
 * sequence then either closes the portal at once or first scales it to game-scene size. When the
 * close or open clip finishes, OnAnimationTimerDone calls OnShown or OnHidden. m_CurrentParent and
 * m_CurrentPosition remember where the portal was left, so the next Show can put it back. Menu
 * objectives anchor it on the menu's portal anchor at 0.3 scale; the others place it under the
 * flow manager at 1.75. The prefab is loaded from Resources on first need.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TransformerLoadingScreen : AnimatedLoadingScreen
{
	public enum eLoadingPortalAnimation
	{
		Close,
		Open,
		CloseCycle,
		OpenCycle
	}

	public enum eLoadingPortalObjective
	{
		NONE,
		TOWARD_GAMESCENE,
		TOWARD_MAINMENU,
		RESET_GAMESCENE,
		SNAP_TOWARD_MAINMENU
	}

	/// <summary>
	/// Show reads this key with the dictionary indexer and casts the value straight to
	/// eLoadingPortalObjective, so a missing key throws.
	/// </summary>
	public const string LOADING_OBJECTIVE_KEY = "PortalObjective";

	protected const string OPEN_ANIMATION_NAME = "Open";
	protected const string CLOSE_ANIMATION_NAME = "Close";
	protected const string OPENED_LOOP_ANIMATION_NAME = "OpenCycle";
	/// <summary>
	/// Close_Idle and OpenCycle are the two looping clips; PlayAnimation gives exactly these no
	/// completion callback.
	/// </summary>
	protected const string CLOSED_LOOP_ANIMATION_NAME = "Close_Idle";

	protected readonly Vector3 MAIN_MENU_SCALE = new Vector3(0.3f, 0.3f, 1f);
	protected readonly Vector3 MAIN_MENU_POSITION = new Vector3(0f, 0f, -10f);
	
	protected readonly Vector3 GAMESCENE_HIDDEN_UPSCALE = new Vector3(5f, 5f, 1f);
	protected readonly Vector3 GAMESCENE_SCALE = new Vector3(1.75f, 1.75f, 1f);
	protected readonly Vector3 GAMESCENE_POSITION = new Vector3(0f, 0f, -400f);

	protected GameObject m_MiddleGreen;
	protected GameObject m_Background;
	protected Renderer m_BgFillerRenderer;
	protected List<Transform> m_Children;
	/// <summary>
	/// These are restored by Show, because the setup, hide and shown steps all move the transform
	/// between parents.
	/// </summary>
	protected Vector3 m_CurrentPosition;
	protected Transform m_CurrentParent;

	private TransformersLoadingAnimation m_TransformersLoadingAnimation;
	protected TransformerLoadingScreen.eLoadingPortalObjective m_PortalObjective;


	public TransformerLoadingScreen.eLoadingPortalObjective PortalObjective { get { return m_PortalObjective; } }

	protected override void Awake()
	{
		// Loads the prefab once and keeps it inactive until a setup call or Show turns it on.
		if (m_TransformersLoadingAnimation == null)
		{
			LoadAnimation();
			m_TransformersLoadingAnimation.gameObject.SetActive(false);
		}
		
		m_AnimationTimer = new Timer(0);
		m_AnimationTimer.m_OnDone = new Timer.OnDone(OnAnimationTimerDone);
		m_AnimationTimer.IsHandlingPauseManager = true;
	}

	public void SetupForMainMenu()
	{
		if (m_TransformersLoadingAnimation == null)
		{
			LoadAnimation();
		}
		m_TransformersLoadingAnimation.gameObject.SetActive(true);
		
		SetLayerToDefault();
		// The remembered parent and position are set here too, so the next Show starts from the
		// menu anchor at z = -10.
		transform.parent = MainMenuContext.Instance.PortalAnchor;
		m_CurrentParent = MainMenuContext.Instance.PortalAnchor;
		transform.position = MAIN_MENU_POSITION;
		m_CurrentPosition = MAIN_MENU_POSITION;
		transform.localScale = MAIN_MENU_SCALE;

		PlayAnimation(OPENED_LOOP_ANIMATION_NAME);
		ShowMiddleGreen();
	}


	public void PlayOpenedLoopAnimation()
	{
		PlayAnimation(OPENED_LOOP_ANIMATION_NAME);
	}

	public void OnMainMenuReload()
	{
		// Resetting the objective to NONE makes a later StartHideSequence or OnHidden leave the
		// transform alone until Show sets a new objective.
		transform.parent = FlowManager.Instance.transform;
		m_CurrentParent = FlowManager.Instance.transform;
		m_PortalObjective = TransformerLoadingScreen.eLoadingPortalObjective.NONE;
		
		this.gameObject.SetActive(true);
	}

	public override void Show(System.Action show, Dictionary<string, object> flowParameters)
	{
		// Stops the last open's upscale, whose end would switch the portal off under this close.
		DOTween.Kill(transform);
		transform.parent = m_CurrentParent;
		transform.position = m_CurrentPosition;
		m_TransformersLoadingAnimation.gameObject.SetActive(true);

		if (m_TransformersLoadingAnimation == null)
		{
			LoadAnimation();
		}
		
		m_PortalObjective = (TransformerLoadingScreen.eLoadingPortalObjective)flowParameters[LOADING_OBJECTIVE_KEY];

		base.Show(show, flowParameters);
	}
	
	protected override void StartHideSequence()
	{
		// Places the portal for its destination before it opens. Game-scene objectives hide the
		// middle piece at scale 1.75 and z = -400. Menu objectives switch the layer back to
		// Default, show the middle piece and re-anchor on the menu at 0.3. NONE changes nothing.
		base.StartHideSequence();

		switch (m_PortalObjective)
		{
			case TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE:
				HideMiddleGreen();
				transform.parent = FlowManager.Instance.transform;
				m_CurrentParent = FlowManager.Instance.transform;
				transform.localScale = GAMESCENE_SCALE;
				transform.position = GAMESCENE_POSITION;
				m_CurrentPosition = GAMESCENE_POSITION;
				break;

			case TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU:
				SetLayerToDefault();
				ShowMiddleGreen();
				transform.parent = MainMenuContext.Instance.PortalAnchor;
				m_CurrentParent = MainMenuContext.Instance.PortalAnchor;
				transform.localScale = MAIN_MENU_SCALE;
				transform.position = MAIN_MENU_POSITION;
				m_CurrentPosition = MAIN_MENU_POSITION;
				break;

			case TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE:
				HideMiddleGreen();
				transform.parent = FlowManager.Instance.transform;
				m_CurrentParent = FlowManager.Instance.transform;
				transform.localScale = GAMESCENE_SCALE;
				transform.position = GAMESCENE_POSITION;
				m_CurrentPosition = GAMESCENE_POSITION;
				break;

			case TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU:
				SetLayerToDefault();
				ShowMiddleGreen();
				transform.parent = MainMenuContext.Instance.PortalAnchor;
				m_CurrentParent = MainMenuContext.Instance.PortalAnchor;
				transform.localScale = MAIN_MENU_SCALE;
				transform.position = MAIN_MENU_POSITION;
				m_CurrentPosition = MAIN_MENU_POSITION;
				break;
		}
	}

	protected void OnBGDisappeared()
	{
		m_Background.SetActive(false);
	}

	public void SetLayerToUI()
	{
		// Both layer helpers need LoadAnimation to have filled m_Children first.
		for (int i = 0; i < m_Children.Count; i++)
		{
			m_Children[i].gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	public void SetLayerToDefault()
	{
		for (int i = 0; i < m_Children.Count; i++)
		{
			m_Children[i].gameObject.layer = LayerMask.NameToLayer("Default");
		}
	}

	protected void LoadAnimation()
	{
		GameObject objectPrefab = Resources.Load<GameObject>("Prefabs/Loading/LoadingPortal");
		m_TransformersLoadingAnimation = UnityEngine.Object.Instantiate<GameObject>(objectPrefab).GetComponent<TransformersLoadingAnimation>();
		m_TransformersLoadingAnimation.transform.SetParent(this.transform);
		m_TransformersLoadingAnimation.transform.Reset();
		m_MiddleGreen = m_TransformersLoadingAnimation.MiddleGreen;
		m_Background = m_TransformersLoadingAnimation.BackgroundFiller;
		m_BgFillerRenderer = m_TransformersLoadingAnimation.BgFillerRenderer;
		// Copies the material, so fading its alpha changes only this renderer and not other users
		// of the original asset.
		m_BgFillerRenderer.sharedMaterial = new Material(m_BgFillerRenderer.sharedMaterial);
		// Alpha starts at 0, so the close fade runs from transparent to opaque.
		m_BgFillerRenderer.sharedMaterial.color = new Color(m_BgFillerRenderer.sharedMaterial.color.r, m_BgFillerRenderer.sharedMaterial.color.g, m_BgFillerRenderer.sharedMaterial.color.b, 0);
		m_Background.gameObject.SetActive(false);
		// Collected after the prefab is parented here, so the list holds this object, the prefab
		// and all descendants, inactive ones included.
		m_Children = new List<Transform>(gameObject.GetComponentsInChildren<Transform>(true));
	}

	protected override void OnShowSequenceStarted()
	{
		// The reset and menu objectives first tween to scale 1.75 over 0.75 s, and DownScaleToShow
		// then chains PlayCloseAnimation; TOWARD_GAMESCENE and NONE close at once.
		if (m_PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE || 
			m_PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU ||
			m_PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU)
		{
			DownScaleToShow();
		}
		else
		{
			PlayCloseAnimation();
		}
	}

	protected void PlayCloseAnimation()
	{
		// With slowed or paused time, both animators switch to unscaled time so the close still
		// finishes; OnHidingSequenceStarted sets them back to Normal.
		if (Time.timeScale < 1)
		{
			m_TransformersLoadingAnimation.PortalAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
			m_TransformersLoadingAnimation.GlowAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		PlayAnimation(CLOSE_ANIMATION_NAME);
		AudioManager.Instance.StopAllLoopingSFX();
		m_Background.gameObject.SetActive(true);
		// Fades the filler to opaque over 0.4 s; the true flag makes the tween ignore
		// Time.timeScale, as the animators do.
		m_BgFillerRenderer.sharedMaterial.DOFade(1, 0.4f).SetUpdate(UpdateType.Normal, true);
		AudioManager.Instance.PlaySFX("TRR_Loading_DoorCLOSE", false, 0f, 1f);
		CoroutineUtils.CoroutineRunner.DelayedInvokation(()=>{
			AudioManager.Instance.PlaySFX("TRR_Loading_GlowON", false, 0f, 1f);
		}, 0.1f);
	}
	
	protected override void OnHidingSequenceStarted()
	{
		m_TransformersLoadingAnimation.PortalAnimator.updateMode = AnimatorUpdateMode.Normal;
		m_TransformersLoadingAnimation.GlowAnimator.updateMode = AnimatorUpdateMode.Normal;
		PlayAnimation(OPEN_ANIMATION_NAME);
		m_Background.gameObject.SetActive(true);
		// TOWARD_MAINMENU fades the filler out over 1 s and then disables it. SNAP_TOWARD_MAINMENU
		// clears its alpha and hides it at once. The other objectives leave the filler shown.
		if (m_PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU)
		{
			m_BgFillerRenderer.sharedMaterial.DOFade(0, 1).OnComplete(OnBGDisappeared);
		}
		else if (m_PortalObjective == TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU)
		{
			m_BgFillerRenderer.sharedMaterial.color = new Color(m_BgFillerRenderer.sharedMaterial.color.r, m_BgFillerRenderer.sharedMaterial.color.g, m_BgFillerRenderer.sharedMaterial.color.b, 0);
			m_Background.SetActive(false);
		}

		AudioManager.Instance.PlaySFX("TRR_Loading_GlowOFF", false, 0f, 1f);
		CoroutineUtils.CoroutineRunner.DelayedInvokation(()=>{
			AudioManager.Instance.PlaySFX("TRR_Loading_DoorOPEN", false, 0f, 1f);
		}, 0.5f);
	}

	protected override void PlayAnimation(string animationName)
	{
		m_CurrentAnimation = animationName;
		AnimationDataController.PlayerAnimationData animData = new AnimationDataController.PlayerAnimationData(animationName, false);
		System.Action onPlayDone = OnAnimationTimerDone;
		// Loop clips get no completion callback, so only Open and Close report back through the
		// portal controller.
		if (animationName == CLOSED_LOOP_ANIMATION_NAME || animationName == OPENED_LOOP_ANIMATION_NAME)
		{
			animData.m_Loop = true;
			onPlayDone = null;
		}
		m_TransformersLoadingAnimation.PortalAnimDataController.PlayAnimation(animData, onPlayDone);
		// The glow plays the same clip without a callback; only the portal controller drives
		// completion.
		m_TransformersLoadingAnimation.GlowAnimDataController.PlayAnimation(animData);
	}

	protected override void OnAnimationTimerDone()
	{
		m_TransformersLoadingAnimation.PortalAnimDataController.m_AnimationDone -= OnAnimationTimerDone;
		// Dispatch uses m_CurrentAnimation, which PlayAnimation set: Close leads to OnShown, Open
		// to OnHidden and Close_Idle to OnCycle; OpenCycle does nothing.
		if (m_CurrentAnimation == CLOSE_ANIMATION_NAME)
		{
			OnShown();
		}
		else if (m_CurrentAnimation == OPEN_ANIMATION_NAME)
		{
			OnHidden();
		}
		else if (m_CurrentAnimation == CLOSED_LOOP_ANIMATION_NAME)
		{
			OnCycle();
		}
	}

	protected override void OnShown()
	{
		// Close_Idle becomes the loop clip. After the base step, the portal moves to the UI layer
		// under the flow manager at game-scene placement, which the next Show restores.
		m_LoopingAnimation = CLOSED_LOOP_ANIMATION_NAME;
		base.OnShown();
		SetLayerToUI();
		transform.parent = FlowManager.Instance.transform;
		m_CurrentParent = FlowManager.Instance.transform;
		transform.localScale = GAMESCENE_SCALE;
		transform.position = GAMESCENE_POSITION;
		m_CurrentPosition = GAMESCENE_POSITION;
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		
		// Only game-scene objectives scale up and then switch the portal off; menu objectives and
		// NONE leave it as placed.
		switch (m_PortalObjective)
		{
			case TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE:
				UpscaleToHide();
				break;
			case TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_MAINMENU:
				break;
			case TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE:
				UpscaleToHide();
				break;
			case TransformerLoadingScreen.eLoadingPortalObjective.SNAP_TOWARD_MAINMENU:
				break;
		}
	}

	protected void ShowMiddleGreen()
	{
		m_MiddleGreen.SetActive(true);
	}

	protected void HideMiddleGreen()
	{
		m_MiddleGreen.SetActive(false);
	}

	protected void UpscaleToHide()
	{
		// Eases from scale 1.75 to 5 over 0.75 s. OnScaledUp then deactivates the prefab, which is
		// why Show kills tweens on this transform first.
		this.transform.DOScale(GAMESCENE_HIDDEN_UPSCALE, 0.75f).SetEase(Ease.InQuad).OnComplete(OnScaledUp);
	}

	protected void DownScaleToShow()
	{
		// Unlike the upscale, this tween ignores time scale and hands over to PlayCloseAnimation
		// when it ends.
		this.transform.DOScale(GAMESCENE_SCALE, 0.75f).SetEase(Ease.OutQuad).OnComplete(PlayCloseAnimation).SetUpdate(UpdateType.Normal, true);
	}

	protected void OnScaledUp()
	{
		m_TransformersLoadingAnimation.gameObject.SetActive(false);
	}
}
