using UnityEngine;

/// <summary>
/// Shows fixed content, so nothing changes per notice.
/// </summary>
public class ShieldCollectNotificationDisplay : NotificationDisplay
{
    [SerializeField] private UILabel m_descriptionLabel;

    public override void UpdateDisplay()
    {
        base.UpdateDisplay();

        // We don't need anything here - just trigger the display.
    }
}
