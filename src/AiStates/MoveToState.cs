/*
 * Steers an AI character toward a fixed position along a navigation mesh path that is recomputed
 * every update. Once it is within half a unit horizontally, it requests the follow-up skill if one
 * was given and switches to a skill fight state. When the distance interval is positive, it also
 * fires an "OnDistanceInterval" skill effect event for each full interval of ground covered,
 * passing along the skill and action table it was built with.
 */
using UnityEngine;
using System.Collections;

namespace AiStates
{
	public class MoveToState : AiState
	{
		private Skill m_skill = null;
		private Hashtable m_actionHashtable = null;
		private Vector3 m_targetPosition = Vector3.zero;
		private string m_nextSkill = "";
		private float m_distanceInterval = 0.0f;
		private Vector3 m_lastIntervalPosition = Vector3.zero;
		
		// When distanceInterval is greater than 0, this state can be used to continuously fire events based on distance traveled
		public MoveToState (AiController aiController, Skill skill, Hashtable actionHashtable, Vector3 targetPosition, string nextSkill, float distanceInterval) : base (aiController)
		{
			m_skill = skill;
			m_actionHashtable = actionHashtable;
			m_targetPosition = targetPosition;
			m_nextSkill = nextSkill;
			m_distanceInterval = distanceInterval;
			m_lastIntervalPosition = aiController.Character.Transform.position;
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// Calculate a pathfinding based target position - https://docs.unity3d.com/ScriptReference/NavMeshAgent.html
			NavMeshPath path = new NavMeshPath();
			Vector3 tempDesiredPosition = m_targetPosition;
			NavMesh.CalculatePath( m_aiController.transform.position, tempDesiredPosition, NavMesh.AllAreas, path );
			// With more than two corners the path bends, so the first corner more than one unit
			// away horizontally that is not corners[1] becomes the waypoint; if none qualifies,
			// corners[1] is kept. Paths with two or fewer corners steer straight at the target.
			if( 2 < path.corners.Length )
			{
				int len = path.corners.Length;
				tempDesiredPosition = path.corners[1];
				
				for( int i = 0; i < len; ++i ) 
				{
					Vector3 currentPathCorner = path.corners[i];
					
					Vector3 currentPos = m_aiController.transform.position;
					currentPos.y = 0;
					currentPathCorner.y = 0;
					
					Vector3 diffFromCurrent = currentPathCorner - currentPos;
					float diffMagnitude = diffFromCurrent.magnitude;
					
					if( 1.0f < diffMagnitude && !currentPathCorner.AlmostEquals( tempDesiredPosition, 0.1f ))
					{
						tempDesiredPosition = currentPathCorner;
						break;
					}
				}
			}
			Vector3 aiPosition = m_aiController.transform.position;
			Vector3 aiToTargetDelta = tempDesiredPosition - aiPosition;
			aiToTargetDelta.y = 0;
			
			if( aiToTargetDelta.magnitude > 0.5f )
			{
				m_aiController.Character.DesireDirection( aiToTargetDelta.normalized );
			}
			else
			{
				// Move on to the next state: attack the target
				if ( !string.IsNullOrEmpty(m_nextSkill) )
				{
					m_aiController.Character.DesireAttack( m_nextSkill );
				}
				m_aiController.State = new SkillFightState(m_aiController);
			}
			
			// Fire events based on distance traveled if we are tracking distance
			if ( m_distanceInterval > 0.0f )
			{
				float distFromLastPos = Vector3.Distance( m_lastIntervalPosition, aiPosition );
				// Moves the marker in fixed steps toward the current position so that a long move
				// fires several events, e.g. an interval of 1 and 2.5 units travelled fires two
				// events and carries 0.5 over to the next update.
				while ( distFromLastPos >= m_distanceInterval )
				{
					Vector3 directionToTravel = (aiPosition - m_lastIntervalPosition).normalized;
					m_lastIntervalPosition = m_lastIntervalPosition + (m_distanceInterval * directionToTravel);
					distFromLastPos -= m_distanceInterval;
					SkillEffect.FireSkillEffectEvent( "OnDistanceInterval", m_skill, m_actionHashtable, m_aiController.Character, null, null, m_lastIntervalPosition );
				}
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
