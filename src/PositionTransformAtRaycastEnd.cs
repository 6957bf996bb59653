/*
 * Each physics step casts a ray along the origin's forward axis. On a hit, it moves the target
 * transform to the hit point; on a miss, it moves it m_maxRayDistance along the ray. The debug
 * line is yellow for a hit and red for a miss.
 */
using UnityEngine;


public class PositionTransformAtRaycastEnd : MonoBehaviour
{
    [SerializeField] private Transform m_origin;
    [SerializeField] private Transform m_transformToPosition;
    [SerializeField] private LayerMask m_layerMask;
    [SerializeField] private float m_maxRayDistance = 999f;

    private void FixedUpdate()
    {
        Vector3 rayOrigin = m_origin.transform.position;
        Vector3 rayDirection = m_origin.transform.forward;

        RaycastHit hitInfo;

        if(Physics.Raycast(rayOrigin, rayDirection, out hitInfo, m_maxRayDistance, m_layerMask.value))
        {
            // Origin plus forward times the hit distance is the hit point, because forward has
            // unit length.
            Vector3 endPosition = rayOrigin + rayDirection * hitInfo.distance;
            m_transformToPosition.position = endPosition;

            Debug.DrawLine(rayOrigin, endPosition, Color.yellow);
        }
        else
        {
            Vector3 endPosition = rayOrigin + rayDirection * m_maxRayDistance;
            m_transformToPosition.position = endPosition;

            Debug.DrawLine(rayOrigin, endPosition, Color.red);
        }
    }
}
