using UnityEngine;
using AiStates;

/// <summary>
/// A path followbehavior component.
/// </summary>
[System.Serializable]
public class PathFollowBehavior
{
    /***************
     * Properties
     ***************/

    #region Instance Variables

    /// <summary>
    /// The point path to follow
    /// </summary>
    [SerializeField]
    private PointPath m_pointPath;

    /// <summary>
    /// The path follow type.
    /// </summary>
    [SerializeField]
    private PathFollowType m_pathFollowType;

    /// <summary>
    /// The current path point.
    /// </summary>
    [SerializeField]
    private int m_currentPathPoint;

    /// <summary>
    /// The is moving forward.
    /// </summary>
    [SerializeField]
    private bool m_isTraversingForward = true;

    /// <summary>
    /// The desired distance to points.
    /// </summary>
    [SerializeField]
    private float m_desiredDistanceToPoints = 0.15f;

    #endregion

    #region Getters / Setters

    /// <summary>
    /// Gets the point path.
    /// </summary>
    /// <value>
    /// The path to traverse.
    /// </value>
    public PointPath PointPath
    {
        get { return m_pointPath; }
        set { m_pointPath = value; }
    }

    public PathFollowType PathFollowType
    {
        get { return m_pathFollowType; }
        set { m_pathFollowType = value; }
    }

    /// <summary>
    /// Index into the point path; this class does no bounds checking.
    /// </summary>
    public int CurrentPathPoint
    {
        get { return m_currentPathPoint; }
        set { m_currentPathPoint = value; }
    }

    /// <summary>
    /// Direction of travel along the path; the follower code decides how it changes at the ends.
    /// </summary>
    public bool IsTraversingForward
    {
        get { return m_isTraversingForward; }
        set { m_isTraversingForward = value; }
    }

    /// <summary>
    /// Distance at which a point counts as reached; defaults to 0.15 units.
    /// </summary>
    public float DesiredDistanceToPoints
    {
        get { return m_desiredDistanceToPoints; }
        set { m_desiredDistanceToPoints = value; }
    }
    #endregion
}
