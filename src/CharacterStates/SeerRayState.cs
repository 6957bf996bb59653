/*
 * Runs the Seer's ray attack. It stops horizontal movement, crossfades into BasicAttack, and on
 * every update and every direction input re-aims the character at an enemy. After 0.15 s it sends
 * the SeerBasicAttack-Start animation event. Once an attack-end request has arrived and at least
 * 0.25 s have passed, it returns to MovementState. On exit it deactivates the skill, fires its
 * ended event and strips pitch and roll from the desired rotation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CharacterStates
{
	public class SeerRayState : GroundedState
	{
		/// <summary>
		/// An enemy must lie within about 60 degrees of the input direction (cosine 0.5) to be
		/// auto-targeted.
		/// </summary>
		private const float AutoFaceEnemyMinDotProduct = 0.5f;
		private const float AutoFaceEnemyClosestDistance = 15.0f;
		private const float MinTimeBeforeStopFiring = 0.25f;
		private const float TimeUntilShowRay = 0.15f;

		private bool m_desireStopFiring;
		/// <summary>
		/// Keeps a very short press from ending the ray before it has fired for 0.25 s. The release
		/// is remembered in m_desireStopFiring until then.
		/// </summary>
		private float m_timeUntilCanStopFiring = MinTimeBeforeStopFiring;
		private float m_timeUntilShowRay = TimeUntilShowRay;

		public SeerRayState(Character character) : base(character)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Character.Animator.CrossFade("BasicAttack", 0.1f, 0, 0.0f);
			Character.StopXZVelocity();
		}

		public override void OnDesireDirection(Vector3 desiredDirection)
		{
			base.OnDesireDirection(desiredDirection);

			Character.LastDesiredDirection = desiredDirection.normalized;

			// Try to auto face target
			FaceClosestEnemy();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			FaceClosestEnemy();

			if (m_timeUntilCanStopFiring > 0.0f)
			{
				m_timeUntilCanStopFiring -= Time.deltaTime;
			}
			bool canStopFiring = m_timeUntilCanStopFiring <= 0.0f;
			if (m_desireStopFiring && canStopFiring)
			{
				Character.State = new MovementState(Character);
			}

			if (m_timeUntilShowRay > 0.0f)
			{
				m_timeUntilShowRay -= Time.deltaTime;
				if (m_timeUntilShowRay <= 0.0f)
				{
					Character.OnAnimationEvent("SeerBasicAttack-Start");
					// Clamping to zero keeps the start event from being sent more than once.
					m_timeUntilShowRay = 0.0f;
				}
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			Character.DeactivateSkill("SeerBasicAttack");
			Character.SkillMap["SeerBasicAttack"].FireSkillAttackEndedEvent();

			// Zero out any pitch/roll the character might have
			Character.DesiredRotation = Quaternion.Euler(0.0f, Character.DesiredRotation.eulerAngles.y, 0.0f);
		}

		public override void OnDesireAttackEnd(string attackID)
		{
			base.OnDesireAttackEnd(attackID);

			if (!attackID.Equals("SeerBasicAttack"))
			{
				return;
			}

			m_desireStopFiring = true;
		}

		private void FaceClosestEnemy()
		{
			RaycastHit hitInfo = new RaycastHit();
			// A downward ray from one unit above the character reads the ground normal on the
			// Default layer within three units. A miss, or a hit whose normal does not point
			// upward, leaves the normal straight up.
			Physics.Raycast(Character.transform.position + Vector3.up, Vector3.down, out hitInfo, 3.0f,
				1 << LayerMask.NameToLayer("Default"));
			Vector3 normal = Vector3.up;
			if (hitInfo.normal.y > 0.0f)
			{
				normal = hitInfo.normal.normalized;
			}

			// If the user isn't actively directing the character, auto-face the closest target
			if (Character.LastDesiredDirection.magnitude == 0.0f)
			{
				// With no input, the rotation looks straight at the closest enemy within 10 units,
				// including any height difference. If no enemy is found, the rotation is left
				// unchanged.
				Character target = Character.GetClosestEnemy(10.0f);
				if (target != null)
				{
					Vector3 dir = target.transform.position - Character.transform.position;
					Character.DesiredRotation = Quaternion.LookRotation(dir);
				}

				return;
			}

			List<Character> enemies = Character.GetEnemiesWithinRange(AutoFaceEnemyClosestDistance, false);

			if (Character.LastDesiredDirection != Vector3.zero)
			{
				Vector3 lastDesiredDirection = Character.LastDesiredDirection;
				lastDesiredDirection.y = 0.0f;
				// The flattened input direction is the facing kept when no enemy in the list
				// passes the angle test.
				Character.DesiredRotation = Quaternion.LookRotation(lastDesiredDirection);

				for (int enemyIndex = 0, enemyCount = enemies.Count; enemyIndex < enemyCount; ++enemyIndex)
				{
					Character enemy = enemies[enemyIndex];
					Vector3 firePosition = Character.transform.position;
					++firePosition.y;

					// Aims from one unit above the character toward the enemy's mid-height; for an
					// enemy on the same level with height 2, both points sit one unit up, so the
					// aim is level.
					Vector3 enemyCenter = enemy.Transform.position + new Vector3(0.0f, enemy.Height/2.0f, 0.0f);
					Vector3 enemyDir = enemyCenter - firePosition;
					// The input direction is flattened here but not renormalised. Enemies are
					// tested in list order, and the first one that passes is chosen.
					float dot = Vector3.Dot(enemyDir.normalized,
						new Vector3(Character.LastDesiredDirection.x, 0.0f, Character.LastDesiredDirection.z));
					// Not in the desired direction, try next enemy
					if (dot < AutoFaceEnemyMinDotProduct)
					{
						continue;
					}

					// Found an enemy in the right direction, lets target them!
					Character.DesiredRotation = Quaternion.FromToRotation(Vector3.up, normal)*Quaternion.LookRotation(enemyDir);
					break;
				}
			}
		}
	}
}
