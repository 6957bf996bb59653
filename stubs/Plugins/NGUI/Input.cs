// Stand-in for NGUI's input side (UICamera, UIButtonColor, UIButton, UIKeyNavigation,
// UIDragDropItem). Clicks arrive as UICamera.Notify(target, "OnClick", null), as NGUI delivers them
// by message name. Own code written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }

    static GameObject s_selected, s_next;
    static bool s_changing;
    public static ControlScheme currentScheme = ControlScheme.Touch;
    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;

    /// <summary>The selected widget. A new selection takes effect at the end of the frame (at once
    /// where no UICamera runs), so every listener of one input event sees the same selection.</summary>
    public static GameObject selectedObject
    {
        get { return s_selected; }
        set
        {
            s_next = value;
            s_changing = true;
            if (FindObjectOfType<UICamera>() == null) ApplySelection();
        }
    }

    void LateUpdate() { ApplySelection(); }

    static void ApplySelection()
    {
        if (!s_changing) return;
        s_changing = false;
        if (s_selected == s_next) return;
        GameObject previous = s_selected;
        s_selected = s_next;
        if (previous != null) Notify(previous, "OnSelect", false);
        if (s_selected != null) Notify(s_selected, "OnSelect", true);
    }

    /// <summary>Sends a message to an active object, as NGUI does for every input event.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    State m_state = State.Normal;
    public GameObject tweenTarget;
    public Color defaultColor = Color.white, hover = new Color(0.88f, 1f, 0.59f), pressed = new Color(0.72f, 0.64f, 0.46f), disabledColor = Color.grey;

    public State state
    {
        get { return m_state; }
        set { m_state = value; UpdateColor(true); }
    }

    public void UpdateColor(bool instant)
    {
        UIWidget widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
        if (widget == null) return;
        switch (m_state)
        {
            case State.Hover: widget.color = hover; break;
            case State.Pressed: widget.color = pressed; break;
            case State.Disabled: widget.color = disabledColor; break;
            default: widget.color = defaultColor; break;
        }
    }
}

/// <summary>Runs onClick when clicked while enabled; a disabled button shows its disabled state.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool m_isEnabled = true;
    string m_normalSprite;

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && m_isEnabled && (col == null || col.enabled);
        }
        set
        {
            m_isEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }

    public string normalSprite
    {
        get
        {
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            return m_normalSprite ?? (sprite != null ? sprite.spriteName : null);
        }
        set
        {
            m_normalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>Moves the selection to the widget named for a direction, else to the nearest active one that way.</summary>
public class UIKeyNavigation : MonoBehaviour
{
    static List<UIKeyNavigation> s_list = new List<UIKeyNavigation>();
    public bool startsSelected;
    public GameObject onUp, onDown, onLeft, onRight, onClick;

    protected virtual void OnEnable()
    {
        s_list.Add(this);
        if (startsSelected && (UICamera.selectedObject == null || !UICamera.selectedObject.activeInHierarchy))
            UICamera.selectedObject = gameObject;
    }

    protected virtual void OnDisable() { s_list.Remove(this); }

    protected virtual void OnClick()
    {
        if (onClick != null) UICamera.selectedObject = onClick;
    }

    protected virtual void OnKey(KeyCode key)
    {
        if (UICamera.selectedObject != gameObject) return;
        Vector3 dir;
        GameObject target;
        switch (key)
        {
            case KeyCode.UpArrow: target = onUp; dir = Vector3.up; break;
            case KeyCode.DownArrow: target = onDown; dir = Vector3.down; break;
            case KeyCode.LeftArrow: target = onLeft; dir = Vector3.left; break;
            case KeyCode.RightArrow: target = onRight; dir = Vector3.right; break;
            default: return;
        }
        if (target == null)
        {
            UIKeyNavigation nearest = s_list
                .Where(n => n != this && n.gameObject.activeInHierarchy && Vector3.Dot(n.transform.position - transform.position, dir) > 0f)
                .OrderBy(n => (n.transform.position - transform.position).sqrMagnitude)
                .FirstOrDefault();
            target = nearest != null ? nearest.gameObject : null;
        }
        if (target != null) UICamera.selectedObject = target;
    }
}

/// <summary>Marks a widget as draggable; the drag itself arrives as OnDragStart, OnDrop and OnDragEnd messages.</summary>
public class UIDragDropItem : MonoBehaviour { }
