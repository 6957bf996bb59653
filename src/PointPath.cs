using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Hero Command/Paths/Point Path")]
public class PointPath : MonoBehaviour
{
	[SerializeField] private List<Vector3> m_pathPositions;
	
	public List<Vector3> PathPositions
	{
		get
		{
			if (m_pathPositions == null)
			{
				m_pathPositions = new List<Vector3>();
			}
			
			return m_pathPositions;
		}
	}
	
	/// <summary>
	/// Draws dimmed segments plus a small sphere at each point; selection draws the segments at
	/// full brightness.
	/// </summary>
	private void OnDrawGizmos()
	{	
		if (m_pathPositions == null || m_pathPositions.Count == 0)
		{
			return;
		}

		int positionsLen = m_pathPositions.Count;
		for (int i = 0; i < positionsLen - 1; i ++)
		{
			Vector3 startPosition = m_pathPositions[i];
			Vector3 endPosition = m_pathPositions[i + 1];
			
			Gizmos.color = Color.yellow * 0.75f;
			Gizmos.DrawLine(startPosition, endPosition);
		}
		
		for (int i = 0; i < positionsLen; i ++)
		{
			Vector3 position = m_pathPositions[i];
			
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(position, 0.05f);
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		if (m_pathPositions == null || m_pathPositions.Count == 0)
		{
			return;
		}

		int positionsLen = m_pathPositions.Count;
		for (int i = 0; i < positionsLen - 1; i ++)
		{
			Vector3 startPosition = m_pathPositions[i];
			Vector3 endPosition = m_pathPositions[i + 1];
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(startPosition, endPosition);
		}
	}
	
	public void Clear()
	{
		m_pathPositions = new List<Vector3>();
	}
	
	/// <summary>
	/// Requires at least one point or PathPositions[0] throws. Each segment's projection is clamped
	/// to its ends, and the nearest clamped point over all segments is returned; with one point
	/// that point is returned.
	/// </summary>
	public Vector3 ClosestPointOnPath(Vector3 position)
	{
		float minDist = -1f;
		Vector3 closestPoint = PathPositions[0];
		
		int pathLen = PathPositions.Count;
		for (int i = 0; i < pathLen - 1; i ++)
		{
			Vector3 start = PathPositions[i];
			Vector3 end = PathPositions[i + 1];
			
			Vector3 lineDir = (end - start);
			
			// Get the projection along the line
			Vector3 pointProj = Vector3.Project(position - start, end - start) + start;
			
			// Test to see if the projected point is behind the line or in front. If it's
			// behind, then the start point is the shortest distance
			if (Vector3.Dot(lineDir, (pointProj - start)) < 0f)
			{
				pointProj = start;
			}
			
			// Test to see if the projected point is beyond the end of the line.
			float pointProjDist = (pointProj - start).magnitude;
			if (pointProjDist > lineDir.magnitude)
			{
				pointProj = end;
			}
			
			// Test for the minimum distance to the line
			float distToPoint = (position - pointProj).magnitude;
			// minDist of -1 marks that no segment has been measured yet.
			if (minDist == -1f || distToPoint < minDist)
			{
				minDist = distToPoint;
				closestPoint = pointProj;
			}
		}
		
		Debug.DrawLine(closestPoint + Vector3.up, closestPoint + Vector3.down, Color.red);
		
		return closestPoint;
	}
	
	/// <summary>
	/// Sums full lengths of the segments before the closest one, then adds the distance from that
	/// segment's start to the closest point. Example: segments of length 3 and 4, closest point 1
	/// into the second segment, gives 3 + 1 = 4.
	/// </summary>
	public float DistanceAlongPath(Vector3 position)
	{
		float distAlong = 0f;
		int closestIndex = ClosestPathSegment(position);
		
		for (int i = 0; i < closestIndex; i ++)
		{
			Vector3 start = PathPositions[i];
			Vector3 end = PathPositions[i + 1];
			
			distAlong += (end - start).magnitude;
		}
		
		Vector3 closestPoint = ClosestPointOnPath(position);
		distAlong += (closestPoint - PathPositions[closestIndex]).magnitude;
		
		return distAlong;
	}
	
	/// <summary>
	/// Same clamped projection as ClosestPointOnPath, returning the start index of the nearest
	/// segment; ties keep the earlier segment.
	/// </summary>
	public int ClosestPathSegment(Vector3 position)
	{
		float minDist = -1f;
		Vector3 closestPoint = PathPositions[0];
		int closestIndex = 0;
		
		int pathLen = PathPositions.Count;
		for (int i = 0; i < pathLen - 1; i ++)
		{
			Vector3 start = PathPositions[i];
			Vector3 end = PathPositions[i + 1];
			
			Vector3 lineDir = (end - start);
			
			// Get the projection along the line
			Vector3 pointProj = Vector3.Project(position - start, end - start) + start;
			
			// Test to see if the projected point is behind the line or in front. If it's
			// behind, then the start point is the shortest distance
			if (Vector3.Dot(lineDir, (pointProj - start)) < 0f)
			{
				pointProj = start;
			}
			
			// Test to see if the projected point is beyond the end of the line.
			float pointProjDist = (pointProj - start).magnitude;
			if (pointProjDist > lineDir.magnitude)
			{
				pointProj = end;
			}
			
			// Test for the minimum distance to the line
			float distToPoint = (position - pointProj).magnitude;
			if (minDist == -1f || distToPoint < minDist)
			{
				minDist = distToPoint;
				closestIndex = i;
			}
		}
		
		Debug.DrawLine(closestPoint + Vector3.up, closestPoint + Vector3.down, Color.blue);
		
		return closestIndex;
	}
	
	/// <summary>
	/// Prepend inserts at the front, which shifts every existing index by one.
	/// </summary>
	public void AddPoint(Vector3 position, bool prepend = false)
	{
		if (m_pathPositions == null)
		{
			m_pathPositions = new List<Vector3>();
		}
		
		if (!prepend)
		{
			m_pathPositions.Add(position);
		}
		else
		{
			m_pathPositions.Insert(0, position);
		}
	}
}
