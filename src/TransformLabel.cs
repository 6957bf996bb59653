/*
 * Holds an inspector-set label string and color for its object and has no behavior of its own.
 */
using UnityEngine;

public class TransformLabel : MonoBehaviour
{
	[SerializeField]
	private string m_label;
	[SerializeField]
	private Color m_color = Color.white;
}
