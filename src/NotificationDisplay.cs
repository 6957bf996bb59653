/*
 * Base for notification panels. Display stores the data, lets the subclass fill its widgets, then
 * tweens in, waits m_displayDelay seconds and tweens out before raising
 * OnNotificationDisplayComplete. Timing follows the tween with the greatest duration plus delay,
 * whose finish callback is switched between the in and out handlers.
 */
using UnityEngine;


public class NotificationDisplay : MonoBehaviour
{
    public delegate void NotificationDisplayHandler(NotificationDisplay notificationDisplay);
    public event NotificationDisplayHandler OnNotificationDisplayComplete;

    [SerializeField]
    private UITweener[] m_displayTweens;

    private UITweener m_longestTween;

    protected NotificationData m_data;

    [SerializeField]
    private float m_displayDelay = 3.0f;

    public virtual void Display(NotificationData data)
    {
        if( m_longestTween == null )
        {
            m_longestTween = GetLongestTween(m_displayTweens);
        }

        // Cancels a pending tween-out so that a repeated Display restarts the full hold time.
        CancelInvoke("TweenOut");
        m_data = data;
        UpdateDisplay();
        TweenIn();
    }

    public virtual void UpdateDisplay()
    {

    }

    private void TweenIn()
    {
        for (int i = 0, n = m_displayTweens.Length; i < n; ++i )
        {
            UITweener tween = m_displayTweens[i];
            tween.Play(true);
            // Play(true) sets the direction, and ResetToBeginning then rewinds so each show starts
            // from the first frame.
            tween.ResetToBeginning();
            tween.enabled = true;
        }
        m_longestTween.SetOnFinished(OnTweenInComplete);

       

        SfxLibrary.Instance.OnUiTweenIn();
    }

    private void OnTweenInComplete()
    {
        Invoke("TweenOut", m_displayDelay);
    }

    private void TweenOut()
    {
        for (int i = 0, n = m_displayTweens.Length; i < n; ++i)
        {
            UITweener tween = m_displayTweens[i];
            tween.Play(false);
            tween.enabled = true;
        }
        m_longestTween.SetOnFinished(OnTweenOutComplete);


        SfxLibrary.Instance.OnUiTweenOut();
    }

    private void OnTweenOutComplete()
    {
        if( OnNotificationDisplayComplete != null)
        {
            OnNotificationDisplayComplete(this);
        }
    }

    private UITweener GetLongestTween(UITweener[] tweens)
    {
        UITweener longestTween = tweens[0];
        for( int i = 0, n = tweens.Length; i < n; ++i)
        {
            UITweener tween = tweens[i];
            // For example, a duration of 0.5 with a delay of 0.2 (0.7) beats a duration of 0.6
            // with no delay (0.6), and ties keep the earlier tween. The array needs at least one
            // element.
            if( (longestTween.duration + longestTween.delay) < (tween.duration + tween.delay))
            {
                longestTween = tween;
            }
        }
        return longestTween;
    }
}
