/*
 * Stores an editable string id for a mission area, serialized with a placeholder default.
 */
using UnityEngine;

[AddComponentMenu("Hero Command/Maps/MissionArea")]
public class MissionArea : MonoBehaviour
{
	[SerializeField] private string m_id = "insertNameHere";
	
	public string Id
	{
		get
		{
			return m_id;
		}
		
		set
		{
			m_id = value;	
		}
	}
	
	void OnValidate()
	{
	}
}
