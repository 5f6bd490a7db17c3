using UnityEngine;

/// <summary>
/// Averages frames over windows of m_refreshTime seconds. For example, 30 frames in 0.5 s publishes
/// 60 to m_lastFramerate.
/// </summary>
public class FrameCounter : MonoBehaviour
{
    public static float m_lastFramerate = 0;
    private int m_frameCounter;
    private float m_timeCounter;
    public float m_refreshTime = 0.5f;

    private void Update()
    {
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }
    }
}
