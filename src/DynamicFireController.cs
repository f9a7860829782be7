/*
 * Drives a set of DynamicFire objects from one shared ratio: StartFires tweens a value with iTween
 * and UpdateFireRatio copies each step to every fire, while ActivateFireSFX starts or stops one
 * looping fire sound under a fixed id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicFireController : MonoBehaviour 
{
	#region Members

    private const string FIRE_LOOP_ID = "FireLoopID";

    [SerializeField]
    protected List<DynamicFire> m_Fires = null;
    [SerializeField]
    protected AudioClip m_FireLoop = null;

    [SerializeField]
    protected float m_StartRatio = 1f;

    private bool m_IsInit = false;

	#endregion

	#region Methods

    /// <summary>
    /// Method to initialize the fires.
    /// </summary>
    public virtual void Init()
    {
        for (int i = 0; i < m_Fires.Count; i++)
        {
            m_Fires[i].Init();
        }

        m_IsInit = true;
    }

    /// <summary>
    /// Method to start the fires.
    /// </summary>
    public void StartFires(float duration, float startRatio, float endRatio, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        // Fires are initialized lazily on the first start if Init was not called.
        if (!m_IsInit)
        {
            Init();
        }

        Hashtable iTweenHash = new Hashtable();

        iTweenHash.Add("from", startRatio);
        iTweenHash.Add("to", endRatio);
        iTweenHash.Add("easetype", easeType);
        iTweenHash.Add("time", duration);
        // iTween sends each tweened value to the UpdateFireRatio method by name on this game
        // object, so that method's name and float parameter must stay as they are.
        iTweenHash.Add("onupdate", "UpdateFireRatio");
        iTweenHash.Add("onupdatetarget", gameObject);

        iTween.ValueTo(gameObject, iTweenHash);
    }

    /// <summary>
    /// Method to activate fire SFX.
    /// </summary>
    public void ActivateFireSFX(bool isActive)
    {
        // Does nothing when no clip is assigned; the fixed id lets a later call stop the same
        // loop.
        if(m_FireLoop != null)
        {
            if(isActive)
            {
                AudioManager.Instance.PlayLoopingSFX(FIRE_LOOP_ID, m_FireLoop, AudioManager.Instance.SFXVolume, true);
            }
            else
            {
                AudioManager.Instance.StopLoopingSFX(FIRE_LOOP_ID, true);
            }
        }   
    }

    /// <summary>
    /// Method to update fire ratio.
    /// </summary>
    protected void UpdateFireRatio(float ratio)
    {
        for (int i = 0; i < m_Fires.Count; i++)
        {
            m_Fires[i].Ratio = ratio;
        }
    }

	#endregion
}
