/*
 * Plays a transformation effect on the Character found among this object's parents. StartVFX
 * switches that character to the blend shader and restarts PlayVFXSequence, which splits the given
 * time into thirds. The sequence fades the character's shared materials into a color and back
 * while scaling the visual, ray and aura objects, destroys obstacles within a radius of this
 * object, and then restores the normal shader. The helper coroutines advance with Time.deltaTime
 * and yield m_WaitIfPaused on each step.
 */
using System.Collections;
using UnityEngine;

public class PowerUpVFX : MonoBehaviour
{
	private const string BLENDSHADER_NAME = "TelraTia/Blend To Lerp Color";
	private const string NORMAL_SHADER_NAME = "AlriLix/UnlitBlendColor";
	private const float EXPLOSION_RADIUS = 1200.0f;

	private const string BLEND_RATIO_KEY = "_BlendRatio";
	private const string COLOR_RATIO_KEY = "_ColorRatio";
	private const string COLOR_1_KEY = "_Color1";
	private const string COLOR_2_KEY = "_Color2";

	#region VFX Objects
	[Header("VFX Objects")] 
	[SerializeField]
	private GameObject m_VFXVisual;	
	[SerializeField]
	private GameObject m_Rays;
	[SerializeField]
	private GameObject m_Aura;
	[SerializeField]
	private ParticleSystem m_LandingParticleSystem;
	#endregion

	private Character m_Transformer;
	private Coroutine m_VFXSequenceCoroutine;
	private WaitIfPaused m_WaitIfPaused = new WaitIfPaused(true);

	/// <summary>
	/// Everything starts hidden at zero scale, which is the start value the scale coroutines grow
	/// from.
	/// </summary>
	private void Awake()
	{
		// init stuff
		m_VFXVisual.transform.localScale = Vector3.zero;
		m_VFXVisual.SetActive(false);
		m_Rays.transform.localScale = Vector3.zero;
		m_Rays.SetActive(false);
		m_Aura.transform.localScale = Vector3.zero;
		m_Aura.SetActive(false);
		m_LandingParticleSystem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Any running sequence is stopped first so that two sequences do not drive the same objects.
	/// Helper coroutines it already started are separate coroutines and keep running.
	/// </summary>
	public void StartVFX(float transformationTime, bool toDino = true)
	{
		if(m_Transformer == null)
		{
			m_Transformer = this.GetComponentInParent<Character>();
		}
		SetTransformerShader(BLENDSHADER_NAME);		
		
		if(m_VFXSequenceCoroutine != null)
		{
			StopCoroutine(m_VFXSequenceCoroutine);
			m_VFXSequenceCoroutine = null;
		}
		m_VFXSequenceCoroutine = StartCoroutine(PlayVFXSequence(transformationTime, toDino));
	}

	private void SetTransformerShader(string ShaderName)
	{
		m_Transformer.ChangeShader(ShaderName, false);
	}

	/// <summary>
	/// With transformationTime 3, each third is 1 s. The blend-in and visual growth start at 0 and
	/// the rays at 0.5; the color ramp runs from 1.0 to 1.5 and is waited for. Obstacles are
	/// destroyed at 2.0 and the closing scale-down ends at 2.5, so the sequence finishes after five
	/// sixths of the given time.
	/// </summary>
	private IEnumerator PlayVFXSequence(float transformationTime, bool toDino)
	{
		float time1 = transformationTime/3;
		float time2 = transformationTime/3;
		float time3 = transformationTime/3;
		Renderer[] renderers;		
		// The true argument includes inactive child renderers.
		renderers = m_Transformer.AnimationController.GetComponentsInChildren<Renderer>(true);
		SetInitialMaterialValues(renderers);

		// Not waited on; the fade runs alongside the growing visual.
		StartCoroutine(BlendTransformer(time1/2, renderers, true));	
		
		m_VFXVisual.SetActive(true);
		StartCoroutine(ScaleObject(time1, m_VFXVisual.transform, 0f, 1f));
		yield return new WaitForSeconds(time1/2);

		if(toDino)
		{
			m_Rays.SetActive(true);
			StartCoroutine(ScaleObject(time1/2+ time2, m_Rays.transform, 0f, 1f));
		}
		
		yield return new WaitForSeconds(time2/2);

		yield return StartCoroutine(ChangeTransformerColor(time2/2,renderers));
		m_Aura.SetActive(true);
		StartCoroutine(ScaleObject(time2/2, m_Aura.transform, 0f,10000f));

		// Landing particle fx
		if(toDino)
		{
			m_LandingParticleSystem.gameObject.SetActive(true);
			m_LandingParticleSystem.Play(true);
			MiniGameCameraHandler.Instance.ShakeCamera(1.0f);
		}

		yield return new WaitForSeconds(time3/2);

		SequenceController.Instance.DestroyObstaclesWithinRangeOfUnit(EXPLOSION_RADIUS, this.transform);
		
		StartCoroutine(ScaleObject(time3/2, m_Aura.transform, 10000f, 0f));
		
		StartCoroutine(BlendTransformer(time3/2, renderers, false));		
		yield return StartCoroutine(ScaleObject(time3/2, m_VFXVisual.transform, 1f, 0f));		

		m_Aura.SetActive(true);
		m_VFXVisual.SetActive(false);
		
		if(toDino)
		{
			m_Rays.SetActive(false);
		}
		
		if(toDino)
		{	
			m_LandingParticleSystem.gameObject.SetActive(false);
		}

		SetTransformerShader(NORMAL_SHADER_NAME);
	}

	/// <summary>
	/// If duration is zero or less, the loop is skipped and the end scale is applied at once. The
	/// final assignment makes the scale land exactly on endScale, since the loop stops before the
	/// ratio reaches 1.
	/// </summary>
	private IEnumerator ScaleObject(float duration, Transform objectTransform, float startScale, float endScale)
	{		
		float time = 0;				
		while (time < duration)
		{	
			objectTransform.localScale = Vector3.Lerp(Vector3.one * startScale, Vector3.one * endScale, time/duration);
			time += Time.deltaTime;
			yield return m_WaitIfPaused;
		}
		
		objectTransform.localScale = Vector3.Lerp(Vector3.one * startScale, Vector3.one * endScale, 1);
	}
	
	/// <summary>
	/// Writes sharedMaterial, so every renderer using the same material changes with it, not only
	/// this character.
	/// </summary>
	private IEnumerator BlendTransformer(float duration, Renderer[] renderers, bool toColor)
	{		
		float time = 0;				
		while (time < duration)
		{	
			for (int i = 0; i < renderers.Length; i++) {
				if(toColor) {
					renderers[i].sharedMaterial.SetFloat(BLEND_RATIO_KEY, time/duration);
				} else {
					renderers[i].sharedMaterial.SetFloat(BLEND_RATIO_KEY, 1 - (time/duration));
				}
			}

			yield return m_WaitIfPaused ;
			time += Time.deltaTime;
		}

		for (int i = 0; i < renderers.Length; i++) {
			if(toColor) {
				renderers[i].sharedMaterial.SetFloat(BLEND_RATIO_KEY, 1);
			} else {
				renderers[i].sharedMaterial.SetFloat(BLEND_RATIO_KEY, 0);
			}
		}
	}
	
	private IEnumerator ChangeTransformerColor(float duration, Renderer[] renderers)
	{		
		float time = 0;				
		while (time < duration)
		{	
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].sharedMaterial.SetFloat(COLOR_RATIO_KEY, time/duration);
			}
			yield return m_WaitIfPaused ;
			time += Time.deltaTime;
		}	
		
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].sharedMaterial.SetFloat(COLOR_RATIO_KEY, 1);
		}
	}

	/// <summary>
	/// Resets both ratios to 0 and sets the two colors before each run, so a sequence starts from
	/// the same material values even after an interrupted one.
	/// </summary>
	private void SetInitialMaterialValues(Renderer[] renderers)
	{
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].sharedMaterial.SetFloat(COLOR_RATIO_KEY, 0);
			renderers[i].sharedMaterial.SetFloat(BLEND_RATIO_KEY, 0);
			renderers[i].sharedMaterial.SetColor(COLOR_1_KEY, Color.white);
			renderers[i].sharedMaterial.SetColor(COLOR_2_KEY, Color.black);
		}
	}
}
