/*
 * Runs a three-step visual countdown as a Subject and tells observers when it starts, ends, is
 * stopped or is interrupted. StartCountdown first ends any running countdown, sending INTERRUPTED,
 * then hides every number and starts the Countdown coroutine. Countdown ticks once per end of
 * frame: it shows the number for the current second and hides it once the time falls to that
 * number's index. A null m_CountdownCoroutine means no countdown is running; the field is cleared
 * on a natural end, on a restart and on a stop.
 */
using System.Collections;
using UnityEngine;

public class CountdownScreen : Subject
{
    private const int COUNTDOWN_START_NUMBER = 3;

    public const string COUNTDOWN_STARTED = "COUNTDOWN_STARTED";
    public const string COUNTDOWN_ENDED = "COUNTDOWN_ENDED";
    public const string COUNTDOWN_STOPPED = "COUNTDOWN_STOPPED";
    public const string COUNTDOWN_INTERRUPTED = "COUNTDOWN_INTERUPTED";

    private sNotification INTERRUPTED = new sNotification(COUNTDOWN_INTERRUPTED);
    private sNotification STARTED = new sNotification(COUNTDOWN_STARTED);
    private sNotification ENDED = new sNotification(COUNTDOWN_ENDED);
    private sNotification STOPPED = new sNotification(COUNTDOWN_STOPPED);

    /// <summary>
    /// Countdown indexes entries 2, 1 and 0, so the array needs at least COUNTDOWN_START_NUMBER
    /// entries.
    /// </summary>
    [SerializeField] private GameObject[] m_CountdownNumbersVisual = new GameObject[3];

    private Coroutine m_CountdownCoroutine;

    // -------------------------------------------------------------------------------
    // StartCountdown
    // -------------------------------------------------------------------------------
    public void StartCountdown()
    {
        //Subject already in a countdown:
        if (m_CountdownCoroutine != null)
        {
            // Observers get INTERRUPTED before the old coroutine is stopped and the new one
            // begins.
            NotifyObservers(INTERRUPTED);
            StopCoroutine(m_CountdownCoroutine);
            m_CountdownCoroutine = null;
        }

        DeactivateAll();
        m_CountdownCoroutine = StartCoroutine(Countdown());
    }

    // -------------------------------------------------------------------------------
    // StopCountdown
    // -------------------------------------------------------------------------------
    public void StopCountdown()
    {
        if (m_CountdownCoroutine != null)
        {
            StopCoroutine(m_CountdownCoroutine);
            m_CountdownCoroutine = null;
        }
        // STOPPED is sent even when no countdown was running.
        NotifyObservers(STOPPED);
        DeactivateAll();
    }

    // -------------------------------------------------------------------------------
    // Countdown
    // -------------------------------------------------------------------------------
    private IEnumerator Countdown()
    {
        float time = COUNTDOWN_START_NUMBER;
        // index is the visual for the second now shown; it starts at 2 while time starts at 3.
        int index = COUNTDOWN_START_NUMBER - 1;
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        
        NotifyObservers(STARTED);
        while (time > 0f)
        {
            //Activate timer:
            if (time > index)
            {
                // The sound plays only on the frame a number turns on, not on every frame it stays
                // shown.
                if (!m_CountdownNumbersVisual[index].activeSelf)
                {
                    m_CountdownNumbersVisual[index].SetActive( true );
                    AudioManager.Instance.PlaySFX("TRR_SEL_Timer", false, 0f, 1f);
                }
            }
            //Deactivate timer:
            else
            {
               // Trace: while time is above 2, visual 2 is shown; on the first frame time is 2 or
               // below, visual 2 is hidden and index becomes 1, and visual 1 appears on the next
               // frame.
               Deactivate(index); 
               index--;
            }

            // Time.deltaTime is scaled time, so the countdown does not advance while the time
            // scale is zero.
            time -= Time.deltaTime;
            yield return waitForEndOfFrame;
        }

        // The loop exits as soon as time reaches zero, so visual 0 is still active here; only
        // DeactivateAll, called from StartCountdown or StopCountdown, hides it.
        m_CountdownCoroutine = null;
        // The coroutine field is cleared before ENDED, so an observer that restarts the countdown
        // from ENDED does not trigger INTERRUPTED.
        NotifyObservers(ENDED);
    }

    // -------------------------------------------------------------------------------
    // DeactivateAll
    // -------------------------------------------------------------------------------
    private void DeactivateAll()
    {
        for(int i = 0; i < m_CountdownNumbersVisual.Length; i++)
        {
            Deactivate(i);
        }
    }

    // -------------------------------------------------------------------------------
    // Deactivate
    // -------------------------------------------------------------------------------
    private void Deactivate(int index)
    {
        // Indices past the end of the array and objects that are already inactive are skipped.
        if ((m_CountdownNumbersVisual.Length-1 >= index) && m_CountdownNumbersVisual[index].activeSelf)
        {
            m_CountdownNumbersVisual[index].SetActive( false );
        }
    }
}
