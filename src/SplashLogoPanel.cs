/*
 * Fades the logo in, then waits m_waitTime seconds, or less if the player clicks after the
 * fade-in. It then fades the logo out, hides this panel and shows the splash panel.
 */
using UnityEngine;

public class SplashLogoPanel : MonoBehaviour
{
    [SerializeField]
    private UITweener m_alphaTween = null;

    [SerializeField]
    private UnityEngine.GameObject m_splashPanel;

    [SerializeField]
    private float m_waitTime = 1.0f;

    /// <summary>
    /// m_canExit ignores clicks until the fade-in ends, and m_exiting makes Exit run only once.
    /// </summary>
    private bool m_canExit = false;
    private bool m_exiting = false;

    void OnEnable()
    {
        m_alphaTween.PlayForward();
        m_alphaTween.SetOnFinished(OnAlphaTweenFinished);
    }

    void OnAlphaTweenFinished()
    {
        m_canExit = true;
        Invoke("Exit", m_waitTime);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && m_canExit)
        {
            Exit();
        }
    }

    void Exit()
    {
        if (m_exiting) { return; }
        // An early click cancels the pending timed Exit.
        CancelInvoke("Exit");

        m_alphaTween.PlayReverse();
        // The same tween is played in reverse, and its finish callback is replaced so
        // OnAlphaTweenFinished does not fire again.
        m_alphaTween.SetOnFinished(OnExitComplete);
        m_exiting = true;
    }

    void OnExitComplete()
    {
        gameObject.SetActive(false);
        m_splashPanel.SetActive(true);
    }
}
