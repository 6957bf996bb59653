/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class Kill : MonoBehaviour
{
	void Awake()
	{
		Destroy(gameObject);
	}
}
