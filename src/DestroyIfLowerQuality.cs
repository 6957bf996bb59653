/*
 * Destroys its GameObject on enable when the current device quality ranks below
 * m_minAllowedQuality in the enum's order.
 */
using UnityEngine;

public class DestroyIfLowerQuality : MonoBehaviour
{
    public GameState.DeviceQuality m_minAllowedQuality;

    private void OnEnable()
    {
        if (GameState.CurrentDeviceQuality < m_minAllowedQuality)
        {
            Destroy(gameObject);
        }
    }
}
