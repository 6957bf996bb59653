/*
 * Video surface that scales itself from the screen and video aspect ratios, rotates around the up
 * axis relative to its starting rotation, and sends OnCutsceneComplete upwards when playback ends.
 */
using UnityEngine;

public class VideoPlaybackListener : MonoBehaviour
{
	public Camera m_renderCamera;
	
	private Quaternion baseRotation;
	
	void Awake()
	{
		baseRotation = transform.rotation;
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	public void UpdateAspectRatio(Vector2 texWidthHeight)
	{		
		float screenAspectRatio
		    = (float)Screen.width / (float)Screen.height;
		
		float height = texWidthHeight.y;
		float width = texWidthHeight.x;
		
		float movieAspectRatio = width / height;
		
		float base2ScaleX = 0.0013020834f;
		
		float widthRatio = screenAspectRatio;
		
		// X gets the screen aspect and Y the screen aspect over the movie aspect, each divided by
		// base2ScaleX; a 16:9 screen with a 4:3 video gives 1.778 and 1.333 before division.
		transform.localScale = new Vector3(widthRatio / base2ScaleX, (screenAspectRatio / movieAspectRatio) / base2ScaleX , 1f);
	}
	
	public void VideoTextureLoaded(int rotationAngle)
	{
		// Composed onto the Awake rotation, so repeated calls replace the angle rather than adding
		// to it.
		transform.rotation = baseRotation * Quaternion.AngleAxis(rotationAngle, Vector3.up);
	}
	
	public void VideoPlaybackEnded()
	{
		transform.SendMessageUpwards("OnCutsceneComplete");
	}
}
