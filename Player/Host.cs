// The host's part of the engine for building scenes and prefabs in code: objects with the game's
// components, their serialized fields set as the inspector would, and unset widget fields filled
// with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>A new object under the parent (or a root), inactive when asked, with the given components.</summary>
    public static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Child<T>(Component owner, string name) where T : Component
    {
        return Node(name, owner.transform, typeof(T)).GetComponent<T>();
    }

    /// <summary>Sets a serialized field by name, walking up the class chain.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(target, value);
            return;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static object Get(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Which components a prefab field's prefab carries, by "Class.field"; the game's own last.</summary>
    public static readonly Dictionary<string, Type[]> PrefabComponents = new Dictionary<string, Type[]>();

    /// <summary>Other components that a placeholder of a field ("Class.field") carries.</summary>
    public static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>();

    /// <summary>How many placeholders an array or list field ("Class.field") holds; one where not named.</summary>
    public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();

    /// <summary>The scene's one-of-a-kind objects (panels, managers): fields of these types point at the scene's own.</summary>
    public static readonly HashSet<Type> Shared = new HashSet<Type>();

    /// <summary>Fields ("Class.field") whose placeholder sits in a container of its own, which the code shows and hides.</summary>
    public static readonly HashSet<string> Contained = new HashSet<string>();

    /// <summary>Values of plain fields ("Class.field") that the inspector sets on the scene's objects and prefabs.</summary>
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

    /// <summary>Optional fields ("Class.field") that the scene leaves unset.</summary>
    public static readonly HashSet<string> LeftUnset = new HashSet<string>();

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if (!f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized)
                    yield return f;
    }

    /// <summary>
    /// Fills each unset serialized field that holds a scene object: the scene's own instance for
    /// the game's panels and managers, else a blank placeholder child with that component.
    /// </summary>
    public static void Fill(Component c, Transform scene, int depth = 0)
    {
        foreach (FieldInfo f in SerializedFields(c.GetType()))
        {
            object value = f.GetValue(c);
            Type t = f.FieldType;
            string name = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name;
            string key = f.DeclaringType.Name + "." + f.Name;
            if (LeftUnset.Contains(key)) continue;
            object set;
            if (Values.TryGetValue(key, out set)) { f.SetValue(c, set); continue; }
            int size;
            // Sound lists are indexed by number in the code, so they get a few clips each.
            if (!Sizes.TryGetValue(key, out size)) size = t == typeof(AudioClip[]) || t == typeof(List<AudioClip>) ? 8 : 1;
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                if ((UnityEngine.Object)value) continue;
                f.SetValue(c, Placeholder(c, t, name, key, scene, depth));
            }
            else if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType()))
            {
                if (value != null && ((Array)value).Length > 0) continue;
                Array array = Array.CreateInstance(t.GetElementType(), size);
                for (int i = 0; i < size; i++) array.SetValue(Placeholder(c, t.GetElementType(), name + i, key, scene, depth), i);
                f.SetValue(c, array);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(UnityEngine.Object).IsAssignableFrom(t.GetGenericArguments()[0]))
            {
                if (value != null && ((IList)value).Count > 0) continue;
                IList list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < size; i++) list.Add(Placeholder(c, t.GetGenericArguments()[0], name + i, key, scene, depth));
                f.SetValue(c, list);
            }
            else if (t == typeof(string) && value == null) f.SetValue(c, "");
            else if (value == null && t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (value == null && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) || value == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                f.SetValue(c, Activator.CreateInstance(t, true));
        }
    }

    static object Placeholder(Component owner, Type t, string name, string key, Transform scene, int depth)
    {
        Type[] prefabComponents;
        if (t == typeof(GameObject) && key != null && PrefabComponents.TryGetValue(key, out prefabComponents))
            return Prefab(name, prefabComponents);
        if (Shared.Any(x => x.IsAssignableFrom(t)) && scene != null)
        {
            Component existing = scene.gameObject.GetComponentsInChildren(t, true).FirstOrDefault(x => x != owner);
            if (existing != null) return existing;
        }
        if (t == typeof(GameObject)) return Node(name, owner.transform);
        if (typeof(Component).IsAssignableFrom(t))
        {
            Type concrete = t.IsAbstract ? (t == typeof(UITweener) ? typeof(TweenAlpha) : t.Assembly.GetTypes().First(x => t.IsAssignableFrom(x) && !x.IsAbstract)) : t;
            Type[] extras;
            if (key == null || !Extras.TryGetValue(key, out extras)) extras = new Type[0];
            Transform parent = key != null && Contained.Contains(key) ? Node(name + "Container", owner.transform).transform : owner.transform;
            GameObject go = t == typeof(Transform) ? Node(name, parent) : Node(name, parent, extras.Concat(new[] { concrete }).ToArray());
            Component made = t == typeof(Transform) ? go.transform : go.GetComponent(concrete);
            if ((IsGameType(concrete) || concrete == typeof(UIProgressBar) || concrete == typeof(UIInput)) && depth < 3) Fill(made, scene, depth + 1);
            return made;
        }
        if (t == typeof(TextAsset)) return new TextAsset("") { name = name };
        if (t == typeof(Material)) return new Material((Shader)null) { name = name };
        UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
        asset.name = name;
        return asset;
    }

    /// <summary>The game's own classes, not the plug-in stand-ins compiled with them.</summary>
    static bool IsGameType(Type t)
    {
        return t.Assembly == typeof(GameState).Assembly && t != typeof(UIKeyNavigation) && t != typeof(Go)
            && (t.Namespace == null || !(t.Namespace.StartsWith("Xft") || t.Namespace.StartsWith("K2Video") || t == typeof(Exploder.ExploderObject)))
            && !(t.Name.StartsWith("UI") || t.Name.StartsWith("Tween") || t == typeof(pb_Object));
    }

    /// <summary>A prefab (an asset object, outside the frame loop) carrying the components, the game's fields filled.</summary>
    public static GameObject Prefab(string name, Type[] components)
    {
        GameObject go = Engine.NewPrefab("Prefabs/" + name + "_" + Guid.NewGuid().ToString("N"), name);
        foreach (Type type in components) go.AddComponent(type);
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>()) if (IsGameType(c.GetType()) || c is UIProgressBar) Fill(c, null);
        return go;
    }

    /// <summary>Activates a built scene root: Awake and OnEnable run as when the scene loads.</summary>
    public static GameObject Activate(GameObject root)
    {
        root.SetActive(true);
        return root;
    }
}
