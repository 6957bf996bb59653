/*
 * Re-raises the camera's pre-cull, pre-render and post-render Unity messages as C# events, so
 * other objects can hook these render stages. The Camera property finds the component on first use
 * and caches it.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraEventDispatcher : MonoBehaviour
{
	private Camera m_camera;
	public Camera Camera
	{
		get
		{
			if(m_camera == null)
			{
				m_camera = GetComponent<Camera>();
			}
			return m_camera;
		}
	}

	public delegate void CameraRenderHandler();
	public event CameraRenderHandler OnCameraPreCull;
	public event CameraRenderHandler OnCameraPreRender;
	public event CameraRenderHandler OnCameraPostRender;

	//--------------------------------------------------------
	private void OnPreCull()
	{
		// Each event is checked for subscribers first, because raising an event with none would
		// throw.
		if (OnCameraPreCull != null)
		{
			OnCameraPreCull();
		}
	}

	//--------------------------------------------------------
	private void OnPreRender()
	{
		if (OnCameraPreRender != null)
		{
			OnCameraPreRender();
		}
	}

	//--------------------------------------------------------
	private void OnPostRender()
	{
		if (OnCameraPostRender != null)
		{
			OnCameraPostRender();
		}
	}
}
