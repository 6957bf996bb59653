/*
 * Sets its local scale once, on Awake, from the screen's width-to-height ratio.
 */
using UnityEngine;

public class FullscreenScaler : MonoBehaviour
{
    public Camera m_renderCamera;

    void Awake()
    {
        float screenX = (float)Screen.width / (float)Screen.height;
        // This works out to 1 for any screen, e.g. 1920x1080 gives 1.778 * 1080 / 1920 = 1.
        float screenY = (screenX * Screen.height) / Screen.width;

        transform.localScale = new Vector3(screenX / 0.0013020834f, screenY / 0.0013020834f, 1f);
    }
}
