// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIBasicSprite, UITexture, UIAtlas,
// UIPanel, UIProgressBar, UIInput): plain components that keep the values set on them. Nothing is
// drawn. Own code written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public void SetDimensions(int w, int h) { width = w; height = h; }
    public virtual void MarkAsChanged() { }
    public void SetDirty() { }
    public Bounds CalculateBounds() { return new Bounds(transform.localPosition, new Vector3(width, height, 0f)); }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
    public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}

/// <summary>A bar whose value stays between 0 and 1; each change runs onChange.</summary>
public class UIProgressBar : UIWidget
{
    float m_value = 1f;
    public UIWidget foregroundWidget, backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return m_value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == m_value) return;
            m_value = v;
            if (foregroundWidget is UIBasicSprite sprite) sprite.fillAmount = v;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>A text field: setting value cuts it to characterLimit, shows it on the label and runs onChange.
/// A click selects it; while selected it takes the frame's typed text.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string m_value = "";

    void OnClick() { UICamera.selectedObject = gameObject; }

    void Update()
    {
        if (Input.inputString.Length > 0 && UICamera.selectedObject == gameObject) value += Input.inputString;
    }

    public string value
    {
        get { return m_value; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == m_value) return;
            m_value = v;
            if (label != null) label.text = v;
            EventDelegate.Execute(onChange);
        }
    }
}
