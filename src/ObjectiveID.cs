/*
 * Asset holding an objective's ID and name, both empty by default.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveID : ScriptableObject {
	public string ID = string.Empty;
	public string Name = string.Empty;
}
