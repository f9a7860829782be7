/*
 * Plays a randomly chosen step clip each time OnStep is called. Random.Range with int arguments
 * excludes the upper bound, so any index from 0 to Count-1 can be picked.
 */
using System.Collections.Generic;
using UnityEngine;

public class MorbotKingStepListener : MonoBehaviour
{
    [SerializeField]
    protected List<AudioClip> m_StepSFX = new List<AudioClip>();

    public void OnStep()
    {
        AudioClip sfx = m_StepSFX[Random.Range(0, m_StepSFX.Count)];
        AudioManager.Instance.PlaySFX(sfx);
    }
}
