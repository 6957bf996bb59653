/*
 * Drives an object along a PointPath's positions once Drive is called. Each frame the speed rises
 * by a fixed step up to a cap. The object moves along its own forward axis while turning toward
 * the current point, and the wheels spin in proportion to speed. Coming close to a point advances
 * the index, and passing the last point stops driving.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleTriggerable : MonoBehaviour {

    public PointPath m_path;

    public float m_acceleration = 1.0f;
    public float m_maxVelocity = 100.0f;
    public float m_turnSpeed = 10.0f;
    public float MinDistanceToPathPoint = 1.0f;

    private const float m_tireRotationMultiplier = 40.0f;

    public List<RotateTransform> m_wheels;

    private float m_velocity = 0.0f;
    private int m_pathIndex = 0;
    private bool m_driving = false;

    public void Drive () {
        m_driving = true;
    }

    void Update()
    {
        if (m_driving)
        {
            // The acceleration is added per frame, not scaled by time: with the defaults of 1 and
            // 100, full speed comes after 100 frames.
            m_velocity += m_acceleration;
            m_velocity = Mathf.Clamp(m_velocity, 0, m_maxVelocity);

            Vector3 pos = m_path.PathPositions[m_pathIndex];
            Vector3 shift = Vector3.forward * m_velocity * Time.deltaTime;
            // Translate works in local space by default, so the move follows the current rotation.
            transform.Translate(shift);

            Vector3 dir = pos - transform.position;
            dir.y = 0.0f;
            Quaternion lookRotation = Quaternion.LookRotation(dir);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation,
                m_turnSpeed * Time.deltaTime);

            // Once within MinDistanceToPathPoint on the flat plane, the next point becomes the
            // target.
            if (dir.magnitude < MinDistanceToPathPoint)
            {
                ++m_pathIndex;
                if (m_pathIndex >= m_path.PathPositions.Count)
                {
                    // Later frames skip the whole block, so the object stops and the wheels keep
                    // their last speed.
                    m_driving = false;
                }
            }

            int wheelCount = m_wheels.Count;
            for (int i=0; i<wheelCount; ++i)
            {
                m_wheels[i].Speed = m_velocity * m_tireRotationMultiplier;
            }
        }
    }
}
