/*
 * An intro incident that strikes a lightning bolt at a given local start position and shows an
 * impact effect on it. After IMPACT_DURATION (3 s), counted by m_ImpactTimer, it hides both and
 * marks itself available again.
 */
using UnityEngine;

public class SpecialEventIntroIncidentLightning : SpecialEventIntroIncident
{
    protected const float IMPACT_DURATION = 3;

    [SerializeField]
    protected LightningBolt m_LightningBolt = null;

    [SerializeField]
    protected Impact m_Impact = null;

    protected Timer m_ImpactTimer = new Timer(IMPACT_DURATION);

    #region MonoBehaviour

    protected virtual void Update()
    {
        // The timer only advances here, so this component must stay enabled for the timer to
        // finish.
        m_ImpactTimer.Update();
    }
    #endregion

    #region Public Methods

    public override void Init()
    {
        base.Init();

        m_LightningBolt.Init();
        m_Impact.Init();
        m_Impact.gameObject.SetActive(false);
        // Init must run before Play, since the timer's done callback is wired up here.
        m_ImpactTimer.m_OnDone = OnImpactDone;
    }

    public override void Play(Vector3 startPosition, Vector3 endPosition)
    {
        base.Play(startPosition, endPosition);

        m_LightningBolt.gameObject.SetActive(true);
        m_LightningBolt.transform.localPosition = startPosition;
        m_LightningBolt.Play();

        OnImpact();
    }

    public override void Stop()
    {
        base.Stop();

        m_LightningBolt.gameObject.SetActive(false);
        m_Impact.gameObject.SetActive(false);
    }
    #endregion

    #region Protected Methods

    protected void OnImpact()
    {
        m_Impact.gameObject.SetActive(true);
        // The impact sits on the bolt's world position, shifted by -10 on z.
        m_Impact.transform.position = m_LightningBolt.transform.position + new Vector3(0, 0, -10);
        m_Impact.Play();

        m_ImpactTimer.Start();
    }

    protected void OnImpactDone()
    {
        m_IsAvailable = true;

        m_LightningBolt.gameObject.SetActive(false);
        m_Impact.gameObject.SetActive(false);
    }
    #endregion
}
