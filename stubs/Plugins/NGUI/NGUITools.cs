// Stand-in for NGUI's NGUITools helpers and Localization. Own code written from the game's calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, with its local placement reset and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddChild(go).AddComponent<UISprite>();
        sprite.name = spriteName;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>Takes a game object out of its parent at once, then destroys it.</summary>
    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        if (obj != null) Object.Destroy(obj);
    }
}

/// <summary>No string table is shipped: every key stands for its own text.</summary>
public static class Localization
{
    public static string Get(string key) { return key; }
}
