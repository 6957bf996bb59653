// Stand-in for NGUI's layout components (UIGrid, UITable, UIScrollView, UICenterOnChild): they place
// the children in rows and report what they centre. Own code written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Places its active children in cells, in child order, maxPerLine to a row (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public OnReposition onReposition;

    public List<Transform> GetChildList()
    {
        return transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void AddChild(Transform t)
    {
        t.parent = transform;
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, list[i].localPosition.z);
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>Stacks its active children from the top, each as tall as its widget.</summary>
public class UITable : MonoBehaviour
{
    public float padding;

    public void Reposition()
    {
        float y = 0f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
            UIWidget widget = child.GetComponent<UIWidget>();
            y -= (widget != null ? widget.height : 0) + padding;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

/// <summary>Centres its scroll view on one child at once and reports it through onCenter.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        Transform content = target.parent;
        if (content != null) content.localPosition = -target.localPosition;
        centeredObject = target.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }

    public void Recenter()
    {
        Transform nearest = transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
            .OrderBy(t => (t.localPosition + transform.localPosition).sqrMagnitude).FirstOrDefault();
        CenterOn(nearest);
    }
}
