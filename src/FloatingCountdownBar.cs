/*
 * Follows a world target while its bar drains from full to empty over the time passed to
 * SetDuration, then destroys itself.
 */
using UnityEngine;

public class FloatingCountdownBar : NGUIWorldSpaceObject
{
    [SerializeField]
    private UIProgressBar m_progressBar;

    private float m_initialTimeLeft;
    private float m_timeLeft;

    public void SetDuration(float duration)
    {
        m_initialTimeLeft = duration;
        m_timeLeft = duration;
    }

    protected override void Update()
    {
        base.Update();
        // Without a SetDuration call, or with zero, nothing drains and the object stays.
        if (m_timeLeft > 0f)
        {
            m_timeLeft -= Time.deltaTime;
            m_progressBar.value = m_timeLeft / m_initialTimeLeft;
            if (m_timeLeft <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
