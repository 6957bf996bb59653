// Stand-in for NGUI's EventDelegate: a callback, or a method named on a target behaviour, kept in
// lists that buttons and tweens execute. Own code written from the game's calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds either a callback, or a target behaviour with the name of a parameterless method looked up
/// by reflection at each call. The static helpers add entries without duplicates, replace, remove
/// and run lists, dropping one-shot entries before running them and skipping entries removed during
/// the run.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback m_callback;
    readonly MonoBehaviour m_target;
    readonly string m_methodName;
    public bool oneShot;

    public EventDelegate(Callback call) { m_callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { m_target = target; m_methodName = methodName; }

    public bool Execute()
    {
        if (m_callback != null) { m_callback(); return true; }
        if (m_target == null) return false;
        MethodInfo method = m_target.GetType().GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null);
        if (method == null) return false;
        method.Invoke(m_target, null);
        return true;
    }

    bool Holds(Callback call) { return m_callback != null && m_callback.Equals(call); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (!list.Contains(del)) continue;
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate del in list) if (del.Holds(callback)) return del;
        EventDelegate added = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(added);
        return added;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list.Contains(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }
    public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(del => del.Holds(callback)) > 0;
    }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list != null && list.Remove(ev); }
}
