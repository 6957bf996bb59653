/*
 * Scales a widget by how far the screen's aspect ratio differs from a base resolution, clamped to
 * a range. It runs once on enable or every frame, depending on m_execute, and also while rendering
 * in the editor when not playing. GetMainGameViewSize is a static helper that reads the editor
 * game view size through reflection.
 */
using System.Reflection;
using System;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class NGUIInverseScale : MonoBehaviour
{
	
	private UIWidget m_widget;
	
	public enum Execute {
		OnEnable,
		OnUpdate,
	}
	
	public enum ScaleMode {
		XY,
		X,
		Y
	}
	
	[SerializeField] private Execute m_execute;
	
	[SerializeField] private ScaleMode m_scaleMode;
	
	[SerializeField] private bool m_reinverse;
	
	[SerializeField] private int m_baseWidth = 1024;
	
	[SerializeField] private int m_baseHeight = 768;
	
	[SerializeField] private float m_minScale = 1;
	
	[SerializeField] private float m_maxScale = 2;
	
	[SerializeField] private bool m_executeInEditMode = true;
	
	private void Awake ()
	{
		m_widget = GetComponent<UIWidget> ();
	}
	
	private void OnEnable ()
	{
		// Runs whatever m_execute is set to, so OnEnable mode gets its only update here.
		UpdateDisplay ();
	}
	
	private void Update ()
	{
		if (m_execute != Execute.OnUpdate) {
			return;
		}
		
		UpdateDisplay ();
	}
	
	private void OnRenderObject ()
	{
		if (!Application.isPlaying && m_executeInEditMode) {
			UpdateDisplay ();
		}
	}

	/// <summary>
	/// Example with the defaults: the base 1024x768 gives 1.333 and a 1920x1080 screen gives 1.778,
	/// so scale = 1 + 0.444 = 1.444, inside [1, 2]. With m_reinverse it becomes 1 - 0.444 = 0.556,
	/// which the minimum of 1 raises to 1.
	/// </summary>
	private void UpdateDisplay ()
	{
		//Get UI aspect ratio
		float UIAspectRatio = (float)m_baseWidth / (float)m_baseHeight;
		
		//Get screen aspect ratio
		float screenAspectRatio = (float)Screen.width / (float)Screen.height;
		
		//Calculate inverse scale
		float scale = 1 + screenAspectRatio - UIAspectRatio;
		
		if (m_reinverse) {
			scale = 1 - (screenAspectRatio - UIAspectRatio);
		}
		
		//Clamp inverse scale
		scale = Mathf.Clamp (scale, m_minScale, m_maxScale);
		
		//Apply inverse scale to the transform and bail out if the scale has not changed
		switch (m_scaleMode) {
		case ScaleMode.XY:
			if (scale == m_widget.transform.localScale.x)
				return;
			m_widget.transform.localScale = new Vector3 (scale, scale, scale);
			break;
		case ScaleMode.X:
			if (scale == m_widget.transform.localScale.x)
				return;
			m_widget.transform.localScale = new Vector3 (scale, m_widget.transform.localScale.y, scale);
			break;
		case ScaleMode.Y:
			if (scale == m_widget.transform.localScale.y)
				return;
			m_widget.transform.localScale = new Vector3 (m_widget.transform.localScale.x, scale, scale);
			break;
		}
	}
	
	public static Vector2 GetMainGameViewSize ()
	{
		// Needs the UnityEditor assembly loaded, as it is in the editor. The method being read is
		// non-public and static, hence the binding flags.
		Type T = Type.GetType ("UnityEditor.GameView,UnityEditor");
		MethodInfo GetSizeOfMainGameView = T.GetMethod ("GetSizeOfMainGameView", BindingFlags.NonPublic | BindingFlags.Static);
		System.Object Res = GetSizeOfMainGameView.Invoke (null, null);
		return (Vector2)Res;
	}
}
