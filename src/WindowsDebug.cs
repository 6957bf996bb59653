/*
 * Debug keyboard shortcuts. Key 9 switches the UI camera between depth -999 and 0, with UI input
 * only at 0. Key 8 sets the current hero's story progress to 3. Shift+0 wipes all PlayerPrefs.
 */
using UnityEngine;

public class WindowsDebug : MonoBehaviour
{
	private Camera m_uiCamera;
	
	private void Update()
	{
		// Debug UI Panels
		if (Input.GetKeyDown(KeyCode.Alpha9))
		{
			// The camera is found by name on the first press and cached, so the object named
			// 2DCamera must exist by then.
			if (m_uiCamera == null)
			{
				GameObject debugUi2DCameraObject = GameObject.Find("2DCamera");
				m_uiCamera = debugUi2DCameraObject.GetComponent<Camera>();
			}
			
			// Depth -999 becomes 0; any other depth becomes -999.
			m_uiCamera.depth = (m_uiCamera.depth == -999f ? 0 : -999);
			
			UICamera m_debugUi2DCameraComponent = m_uiCamera.GetComponent<UICamera>();
			// UI input is on only when the depth is 0.
			m_debugUi2DCameraComponent.enabled = (m_uiCamera.depth == 0f);
		}
		if (Input.GetKeyDown(KeyCode.Alpha8))
		{
			MissionTracker.Instance.SetHeroStoryProgress(GameState.CurrentHero, 3);
		}
		
		if (Input.GetKeyDown(KeyCode.Alpha0) && Input.GetKey(KeyCode.LeftShift))
		{
			PlayerPrefs.DeleteAll();
		}
	}
}
