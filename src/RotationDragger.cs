/*
 * Turns the target about its local Y axis while this object is dragged, one degree per unit of
 * horizontal drag delta, with rightward drags giving negative turns.
 */
using UnityEngine;

public class RotationDragger : MonoBehaviour
{
	[SerializeField] private Transform m_target;
	
	private void OnDrag(Vector2 delta)
	{
		Quaternion rotation = m_target.localRotation;
		Vector3 euler = rotation.eulerAngles - new Vector3(0, delta.x, 0);
		rotation = Quaternion.Euler(euler);
		m_target.localRotation = rotation;
	}
}
