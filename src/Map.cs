/*
 * Holds a single inspector-assigned Location reference that no shown code reads.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	[SerializeField] private Location m_location;
};
