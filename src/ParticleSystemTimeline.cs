/*
 * Plays groups of particle systems on a timeline. After Activate, each frame advances a clock and
 * switches a TimeFrame's Container on when the clock first passes StartTime and off when it first
 * passes EndTime. Deactivate stops the clock and switches every container off. Nothing happens
 * until Activate is called.
 */
using UnityEngine;

public class ParticleSystemTimeline : MonoBehaviour
{
    [SerializeField] private TimeFrame[] m_timeFrames;

    private float m_currentTime;
    private float m_prevTime;
    private bool m_active;

    public void Activate()
    {
        m_active = true;
        m_currentTime = 0f;
        // Negative infinity lets a frame with StartTime 0 fire on the first Update, because the
        // previous time is below every start.
        m_prevTime = float.NegativeInfinity;
    }

    public void Deactivate()
    {
        m_active = false;

        for(int i = 0, n = m_timeFrames.Length; i < n; ++i)
        {
            DeactivateTimeFrame(m_timeFrames[i]);
        }
    }

    private void Update()
    {
        if(!m_active)
        {
            return;
        }

        m_currentTime += Time.deltaTime;

        for(int i = 0, n = m_timeFrames.Length; i < n; ++i)
        {
            TimeFrame timeFrame = m_timeFrames[i];

            // Firing only on the update where the clock crosses a boundary keeps a container from
            // being reactivated every frame, e.g. a start of 1.0 fires when the clock goes from
            // 0.98 to 1.01. A frame whose start and end are both crossed in one update is switched
            // on and straight back off.
            if(m_currentTime >= timeFrame.StartTime && m_prevTime < timeFrame.StartTime)
            {
                ActivateTimeFrame(timeFrame);
            }

            if(m_currentTime >= timeFrame.EndTime && m_prevTime < timeFrame.EndTime)
            {
                DeactivateTimeFrame(timeFrame);
            }
        }

        m_prevTime = m_currentTime;
    }

    private void ActivateTimeFrame(TimeFrame frame)
    {
        frame.Container.SetActive(true);

        ParticleSystem[] particleSystems = frame.Container.GetComponentsInChildren<ParticleSystem>();

        for(int i = 0, n = particleSystems.Length; i < n; ++i)
        {
            ParticleSystem particleSystem = particleSystems[i];
            particleSystem.Simulate(0f);
            particleSystem.Play();
        }
    }

    private void DeactivateTimeFrame(TimeFrame frame)
    {
        frame.Container.SetActive(false);

        ParticleSystem[] particleSystems = frame.Container.GetComponentsInChildren<ParticleSystem>();

        for(int i = 0, n = particleSystems.Length; i < n; ++i)
        {
            ParticleSystem particleSystem = particleSystems[i];
            particleSystem.Stop();
        }
    }

    [System.Serializable]
    public struct TimeFrame
    {
        public GameObject Container;
        public float StartTime;
        public float EndTime;
    }
}
