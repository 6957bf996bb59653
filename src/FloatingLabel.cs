/*
 * Label that fades and moves over m_duration seconds and destroys itself when the fade finishes.
 */
using UnityEngine;

public class FloatingLabel : NGUIWorldSpaceObject
{
    public UILabel m_label;
    public TweenAlpha m_alphaTween;
    public TweenPosition m_positionTween;

    public float m_duration = 0f;

    protected override void Awake()
    {
        base.Awake();

        // Both tweens share the same duration.
        m_alphaTween.duration = m_duration;
        m_alphaTween.AddOnFinished(OnAlphaTweenComplete);

        m_positionTween.duration = m_duration;
    }

    public void SetText(string text)
    {
        m_label.text = text;
    }

    private void OnAlphaTweenComplete()
    {
        Destroy(gameObject);
    }
}
