// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenTransform): each moves its
// value over its duration in Update and runs onFinished at the end. Own code written from the
// game's calls.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay, duration = 1f;
    public bool steeperCurves, ignoreTimeScale = true;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool m_started;
    float m_startTime, m_factor, m_direction = 1f;

    public float tweenFactor { get { return m_factor; } set { m_factor = Mathf.Clamp01(value); } }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!m_started) { m_started = true; m_startTime = time + delay; }
        if (time < m_startTime) return;

        m_factor += duration > 0f ? m_direction * delta / duration : m_direction;
        if (style == Style.Loop && m_factor > 1f) m_factor -= Mathf.Floor(m_factor);
        else if (style == Style.PingPong && (m_factor > 1f || m_factor < 0f))
        {
            m_factor = m_factor > 1f ? 2f - m_factor : -m_factor;
            m_direction = -m_direction;
        }

        if (style == Style.Once && (m_direction > 0f ? m_factor >= 1f : m_factor <= 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                current = before;
            }
        }
        else Sample(m_factor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        // BounceIn and BounceOut have no case here, so they fall through and stay linear, unlike
        // NGUI, where both shape the factor into a bounce.
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)); if (steeperCurves) f *= f; break;
            case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); if (steeperCurves) f = 1f - (1f - f) * (1f - f); break;
            case Method.EaseInOut: f = f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI); break;
        }
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        enabled = true;
        Update();
    }
    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        m_started = false;
        m_factor = m_direction < 0f ? 1f : 0f;
        Sample(m_factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.m_started = false;
        tween.m_factor = 0f;
        tween.m_direction = 1f;
        tween.duration = duration;
        tween.style = Style.Once;
        tween.enabled = true;
        return tween;
    }
}

/// <summary>Fades the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.alpha = value;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween;
    }
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
}

/// <summary>Moves its object from one transform's placement to another's.</summary>
public class TweenTransform : UITweener
{
    public Transform from, to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Vector3 startPos = from != null ? from.position : transform.position;
        Quaternion startRot = from != null ? from.rotation : transform.rotation;
        Vector3 startScale = from != null ? from.localScale : transform.localScale;
        transform.position = startPos * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Slerp(startRot, to.rotation, factor);
        transform.localScale = Vector3.Lerp(startScale, to.localScale, factor);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform tween = Begin<TweenTransform>(go, duration);
        tween.from = from;
        tween.to = to;
        return tween;
    }
}
