/*
 * Spins its object each frame about one local axis, chosen once in Start, at Speed degrees per
 * second, using either scaled game time or real time.
 */
using UnityEngine;

public class RotateTransform : MonoBehaviour {
	
	public enum RotationAxis {
		X,
		Y, 
		Z
	};
	
	public enum RotationDirection {
		Left,
		Right
	};

	public RotationAxis axis;
	public RotationDirection direction;
	public bool useRealTime;
	float currentTime;
	float _deltaTime;	
	
	public float Speed = 50f;

	private Vector3 rotationVector;

	// Use this for initialization
	void Start () {
		if (axis == RotationAxis.X) rotationVector = new Vector3(1, 0, 0);
		else if (axis == RotationAxis.Y) rotationVector = new Vector3(0, 1, 0);
		else if (axis == RotationAxis.Z) rotationVector = new Vector3(0, 0, 1);
	}
	
	// Update is called once per frame
	void Update () {
		if(useRealTime) {
			// Real time is measured between frames from realtimeSinceStartup, so the rotation
			// continues even while Time.timeScale is 0.
			_deltaTime = Time.realtimeSinceStartup - currentTime;
			currentTime = Time.realtimeSinceStartup;
		}
		else {
			_deltaTime = Time.deltaTime;
		}
		// Left multiplies by +1 and Right by -1. For example, Speed 50 with a 0.02 s delta turns
		// the object 1 degree.
		gameObject.transform.Rotate(rotationVector * _deltaTime * Speed * (direction == RotationDirection.Left ? 1 : -1));
	}
	
	public void SetRotationSpeed(float speed) {
		Speed = speed;
	}
}
