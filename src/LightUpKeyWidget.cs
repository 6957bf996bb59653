/*
 * Shows a key as lit while it is held: each frame the UIWidget's alpha is m_litAlpha while
 * m_keyCode is down and m_unlitAlpa otherwise.
 */
using UnityEngine;

[RequireComponent (typeof (UIWidget))]
public class LightUpKeyWidget : MonoBehaviour
{
	/* Serialize Fields
	***************************************/
	
	[SerializeField]
	private KeyCode m_keyCode;
	
	/* Private Properties
	***************************************/
	
	private UIWidget m_widget;
	
	[SerializeField]
	private float m_unlitAlpa = 0.25f;
	
	[SerializeField]
	private float m_litAlpha = 0.85f;
	
	private void Awake()
	{
		m_widget = GetComponent<UIWidget>();
	}
	
	private void Update()
	{
		m_widget.alpha = Input.GetKey(m_keyCode) ? m_litAlpha : m_unlitAlpa;
	}
}
