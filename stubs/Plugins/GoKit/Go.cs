// Stand-in for GoKit (Go, GoTween, AbstractGoTween, GoTweenConfig, GoEaseType, GoLoopType,
// GoUpdateType): tweens that move a transform's local position, rotation or scale, or a material
// float, over time, driven by one hidden behaviour. Own code written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Go.to creates one Go behaviour on first use, keeps it across scene loads, and adds each new
/// tween to a static list. Go.Update ticks a snapshot of that list every frame, then drops tweens
/// that are complete or whose Unity target was destroyed. A tick first waits out the delay, then
/// turns elapsed time into a cycle fraction, reverses odd cycles for PingPong, eases the fraction
/// and hands it to every property step of the config. Each step takes its start value on the first
/// tick, and onUpdate, then onComplete at the end, follow.
/// </summary>
public enum GoEaseType { Linear, QuadIn, QuadOut, QuadInOut, BackIn, BackOut, BackInOut, SineIn, SineOut, SineInOut }
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoUpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

public class GoTweenConfig
{
    internal readonly List<Action<GoTween, float, bool>> m_properties = new List<Action<GoTween, float, bool>>();
    public GoEaseType easeType = GoEaseType.Linear;
    public GoLoopType loopType = GoLoopType.RestartFromBeginning;
    public GoUpdateType propertyUpdateType = GoUpdateType.Update;
    public int iterations = 1;
    public float delay;
    public Action<AbstractGoTween> onCompleteHandler, onUpdateHandler;

    GoTweenConfig Add(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end, bool isRelative)
    {
        Vector3 start = Vector3.zero;
        m_properties.Add((tween, t, first) =>
        {
            Transform tr = tween.TargetTransform;
            if (tr == null) return;
            if (first) start = get(tr);
            set(tr, Vector3.LerpUnclamped(start, isRelative ? start + end : end, t));
        });
        return this;
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add(t => t.localPosition, (t, v) => t.localPosition = v, endValue, isRelative); }
    public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return Add(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, endValue, isRelative); }
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add(t => t.localScale, (t, v) => t.localScale = v, endValue, isRelative); }
    public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(Vector3.one * endValue, isRelative); }

    public GoTweenConfig materialFloat(float endValue, string propertyName)
    {
        float start = 0f;
        m_properties.Add((tween, t, first) =>
        {
            Renderer r = tween.TargetTransform != null ? tween.TargetTransform.GetComponentInChildren<Renderer>() : null;
            if (r == null) return;
            if (first) start = r.material.GetFloat(propertyName);
            r.material.SetFloat(propertyName, start + (endValue - start) * t);
        });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
    public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
    public GoTweenConfig setIterations(int count) { iterations = count; return this; }
    public GoTweenConfig setIterations(int count, GoLoopType type) { iterations = count; loopType = type; return this; }
    public GoTweenConfig setUpdateType(GoUpdateType type) { propertyUpdateType = type; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler = handler; return this; }
    public GoTweenConfig onUpdate(Action<AbstractGoTween> handler) { onUpdateHandler = handler; return this; }
}

public abstract class AbstractGoTween
{
    public float duration { get; protected set; }
    public float totalDuration { get; protected set; }
    public float totalElapsedTime { get; protected set; }
    public bool isComplete { get; protected set; }
}

public class GoTween : AbstractGoTween
{
    readonly object m_target;
    readonly GoTweenConfig m_config;
    float m_delayLeft;
    bool m_begun;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        m_target = target;
        m_config = config;
        this.duration = duration;
        totalDuration = config.iterations < 0 ? float.PositiveInfinity : duration * config.iterations;
        m_delayLeft = config.delay;
    }

    internal Transform TargetTransform
    {
        get
        {
            if (m_target is Transform t) return t ? t : null;
            if (m_target is Component c) return c ? c.transform : null;
            if (m_target is GameObject g) return g ? g.transform : null;
            return null;
        }
    }

    internal bool Dead { get { return isComplete || ((m_target is UnityEngine.Object o) && !o); } }
    internal GoUpdateType UpdateType { get { return m_config.propertyUpdateType; } }

    internal void Tick(float dt)
    {
        if (Dead) return;
        if (m_delayLeft > 0f) { m_delayLeft -= dt; return; }
        totalElapsedTime = Mathf.Min(totalElapsedTime + dt, totalDuration);
        float cycle = duration > 0f ? totalElapsedTime / duration : 1f;
        int iteration = Mathf.FloorToInt(cycle);
        float t = cycle - iteration;
        if (totalElapsedTime >= totalDuration) { t = 1f; iteration = Mathf.Max(0, iteration - 1); }
        if (m_config.loopType == GoLoopType.PingPong && iteration % 2 == 1) t = 1f - t;
        float eased = Ease(t);
        foreach (var property in m_config.m_properties) property(this, eased, !m_begun);
        m_begun = true;
        if (m_config.onUpdateHandler != null) m_config.onUpdateHandler(this);
        if (totalElapsedTime >= totalDuration)
        {
            isComplete = true;
            if (m_config.onCompleteHandler != null) m_config.onCompleteHandler(this);
        }
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (m_config.easeType)
        {
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return -t * (t - 2f);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
            case GoEaseType.BackOut: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case GoEaseType.BackInOut: return t < 0.5f ? 0.5f * (2f * t) * (2f * t) * ((s * 1.525f + 1f) * 2f * t - s * 1.525f) : 0.5f * ((2f * t - 2f) * (2f * t - 2f) * ((s * 1.525f + 1f) * (2f * t - 2f) + s * 1.525f) + 2f);
            case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2f);
            case GoEaseType.SineInOut: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            default: return t;
        }
    }

    public void destroy() { isComplete = true; Go.removeTween(this); }
}

public class Go : MonoBehaviour
{
    static Go s_instance;
    static List<GoTween> s_tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("GoKit");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<Go>();
        }
        GoTween tween = new GoTween(target, duration, config);
        s_tweens.Add(tween);
        return tween;
    }

    public static bool removeTween(GoTween tween) { return tween != null && s_tweens.Remove(tween); }

    void Update()
    {
        // In this stub every tween ticks in Update whatever its update type, and only
        // TimeScaleIndependentUpdate changes the delta, unlike GoKit, which runs LateUpdate and
        // FixedUpdate tweens in those loops.
        foreach (GoTween tween in s_tweens.ToArray())
            tween.Tick(tween.UpdateType == GoUpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        s_tweens.RemoveAll(t => t.Dead);
    }
}
