/*
 * Shows a city's marker on the world map and animates an expanding, fading ring while the city is
 * unlocked and not in the BLUE state. Start caches the ring's initial X and Y scale, which
 * ResetPulse restores between cycles and on deactivation. ActivateMapLocation decides visibility
 * from the city status and starts the pulse coroutine, while DeactivateMapLocation stops it and
 * hides everything.
 */
using System.Collections;
using UnityEngine;

public class MapLocationPulse : MonoBehaviour {
    [SerializeField]
    protected GameObject m_Light;
    [SerializeField]
    protected GameObject m_Dot;
    [SerializeField]
    protected GameObject m_Pulse;
    [SerializeField]
    protected GameEnums.eLevel m_City;

    protected float m_PulseStartWidth;
    protected float m_PulseStartLength;
    private Coroutine m_PulseRingCoroutine;
    private float PULSE_START_SCLAE = 1f;
    private float PULSE_END_SCALE = 4f;

    private void Start () {
        m_PulseStartLength = m_Pulse.transform.localScale.x;
        m_PulseStartWidth = m_Pulse.transform.localScale.y;
    }

    public void ActivateMapLocation(bool force = false) {
        CityStatus cityStatus = SingletonComponent<DisasterManager>.Instance.GetCityStatus(m_City, true);
        
        // force shows the marker even when the city is locked or BLUE.
        if ((cityStatus.m_IsUnlocked && cityStatus.m_CityState != GameEnums.eCityState.BLUE) || force) {
            m_Light.SetActive(true);
            m_Dot.SetActive(true);
            m_Pulse.SetActive(true);

            // Unity cannot start a coroutine on an inactive object, so the pulse starts only when
            // this object is active in the hierarchy.
            if (gameObject.activeInHierarchy) {
                m_PulseRingCoroutine = StartCoroutine(PulseRing());
            }
        } else {
            m_Light.SetActive(false);
            m_Dot.SetActive(false);
            m_Pulse.SetActive(false);
        }
    }

    public void DeactivateMapLocation() {
        // The ring is reset only when a pulse was running.
        if (m_PulseRingCoroutine != null) {
            StopCoroutine(m_PulseRingCoroutine);
            m_PulseRingCoroutine = null;
            ResetPulse();
        }
            
        m_Light.SetActive(false);
        m_Dot.SetActive(false);
        m_Pulse.SetActive(false);
    }

    protected void ResetPulse() {
        // Z goes back to 1 and alpha to fully opaque.
        m_Pulse.transform.localScale = new Vector3(m_PulseStartLength, m_PulseStartWidth, 1);

        // Renderer.material gives this renderer its own material instance, so the alpha change
        // affects only this ring.
        var tempMaterial = m_Pulse.GetComponent<MeshRenderer>().material;
        var tempColor = tempMaterial.color;
        tempColor.a = 1;
        tempMaterial.color = tempColor;
    }

    private IEnumerator PulseRing() {
        var waitForPulseDelay = new WaitForSeconds(0.01f);

        while (true) {
            // One cycle is about 150 steps of 0.02 from 1 to 4, each waiting 0.01 seconds; over a
            // cycle, X grows by about 3 and Y by about 1.5.
            for (float i = PULSE_START_SCLAE; i < PULSE_END_SCALE; i += 0.02f) {
                m_Pulse.transform.localScale += new Vector3(0.02f, 0.01f, 1);
            
                // Fading starts at 3, so the last 50 or so steps each remove 0.02 alpha, about 1
                // in total.
                if (i >= 3) {
                    var tempMaterial = m_Pulse.GetComponent<MeshRenderer>().material;
                    var tempColor = tempMaterial.color;
                    tempColor.a -= 0.02f;
                    tempMaterial.color = tempColor;
                }
            
                yield return waitForPulseDelay;
            }

            ResetPulse();
        }
    }
}
