/*
 * Delays every odd-indexed sample by one audio block and passes even-indexed samples through
 * unchanged. In interleaved two-channel data, the odd-indexed samples are the second channel. The
 * `channels` argument is not read. The very first block only sizes the buffers and passes through
 * unmodified.
 */
using UnityEngine;
 
public class SimulatedStereoAudio : MonoBehaviour
{
    protected float[] m_Buffer;
    protected float[] m_TempBuffer;

    [SerializeField]
    protected bool m_IsEnabled = true;

    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    protected void OnAudioFilterRead(float[] data, int channels)
    {
        if(m_IsEnabled)
        {
            if (m_Buffer == null)
            {
                m_Buffer = new float[data.Length];
                m_TempBuffer = new float[data.Length];
            }
            else
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    m_TempBuffer[i] = data[i];
                }

                // Odd indices take the sample saved from the previous block. For example, data[1]
                // becomes the previous block's data[1], while data[0] stays current.
                for (int i = 1; i < data.Length; i += 2)
                {
                    data[i] = m_Buffer[i];
                }

                // The current block is saved after the overwrite, from the untouched copy, so the
                // next call gets this block's original odd-indexed samples.
                for (int i = 0; i < data.Length; ++i)
                {
                    m_Buffer[i] = m_TempBuffer[i];
                }
            }
        }
    }
}
