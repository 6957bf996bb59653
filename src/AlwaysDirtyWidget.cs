using UnityEngine;

/// <summary>
/// This exists to gloss over a bug in the NGUI library where some widgets don't properly
/// update their tweens, most notably, UITexture
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class AlwaysDirtyWidget : MonoBehaviour
{
    private UIWidget m_widget;

    private void Awake()
    {
        m_widget = GetComponent<UIWidget>();
    }

    /// <summary>
    /// Marking the widget changed every frame forces NGUI to redraw it so tweened values show.
    /// </summary>
    private void Update()
    {
        m_widget.MarkAsChanged();
    }
}
