/*
 * Each frame overrides the world rotation with fixed Euler angles, which cancels any rotation
 * inherited from parents.
 */
using UnityEngine;

public class LockTransformWorldRotation : MonoBehaviour
{
    [SerializeField] private Vector3 m_worldLockRotation;

    private void Update()
    {
        transform.eulerAngles = m_worldLockRotation;
    }
}
