/*
 * Performs the second half of a teleport. It pauses the character's AI, picks a landing spot
 * around a target character and shows particles there, then counts down the given duration after a
 * 0.5 s delay. At the halfway point it moves the character to the spot, faces it toward the
 * target, and turns its skinned meshes and collision back on. When the duration runs out it
 * switches to MovementState and, for AI characters, starts a GuardState. TeleportOutState creates
 * this state with the same target, particle prefab, duration and ranges.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CharacterStates
{
	public class TeleportInState : CharacterState
	{
		private SkinnedMeshRenderer[] m_meshRenderers;
		private Character m_targetCharacter;
		private AiController m_aiController;
		private Vector3 m_nextSpawnPosition;
		private float m_totalDuration;
		private float m_duration;
		/// <summary>
		/// Countdown that runs before the duration starts.
		/// </summary>
		private float m_delay = 0.5f;
		/// <summary>
		/// Makes SpawnCharacter run at most once.
		/// </summary>
		private bool m_hasReachedMidpoint;
		private int m_range;
		private int m_minRange;
		private bool m_spawnPositionFound;
		private string m_particlePrefabName;
		private GameObject m_particles;

		public TeleportInState(Character character, Character targetCharacter, string particlePrefabName, float duration, int range, int minRange)
			: base(character)
		{
			m_targetCharacter = targetCharacter;
			m_particlePrefabName = particlePrefabName;
			m_totalDuration = duration;
			m_duration = duration;
			m_range = range;
			m_minRange = minRange;
		}

		public override void OnEnter()
		{
			base.OnEnter();

			m_meshRenderers = Character.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

			// Disable the AI while it is teleporting
			if (!Character.IsPlayerControlled)
			{
				m_aiController = Character.gameObject.GetComponent<AiController>();
				// The AI is left without a state until DurationElapsed gives it a GuardState.
				m_aiController.State = null;
			}

			// The spot must be chosen before SpawnParticles, which places the effect there.
			CalculateNextSpawnPosition();
			SpawnParticles();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (m_delay >= 0.0f)
			{
				m_delay -= Time.deltaTime;
			}
			else if (m_duration != 0.0f)
			{
				m_duration -= Time.deltaTime;

				// Check for transition from out->in
				if (m_duration < 0.0f)
				{
					m_duration = 0.0f;
					DurationElapsed();
				}

				// Have we reach the midpoint yet?
				if (!m_hasReachedMidpoint && m_duration <= m_totalDuration/2.0f)
				{
					SpawnCharacter();
					m_hasReachedMidpoint = true;
				}
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			// Cleanup particles
			if (m_particles != null)
			{
				GameObject.Destroy(m_particles);
				m_particles = null;
			}
		}

		private void CalculateNextSpawnPosition()
		{
			const float Radius = 0.5f;
			const float Height = 2.0f;
			bool isColliding = true;

			// Setup so the radius has to be at least an 360 turn before they start getting chosen
			int totalPossible = (m_range - m_minRange) * 2;
			List<int> xPoints = new List<int>();
			List<int> zPoints = new List<int>();

			int loopCount = 0;
			// At most 20 candidate spots are tried. Each one draws an x and a z offset and redraws
			// values smaller than minRange in size or already used.
			while(isColliding && loopCount++ < 20)
			{
				// Don't allow the x or z values to clip within the range
				int xOffset = Random.Range(-m_range, m_range);
				while (xPoints.Count < totalPossible && (Mathf.Abs(xOffset) < m_minRange || xPoints.Contains(xOffset)))
				{
					xOffset = Random.Range(-m_range, m_range);
				}
				xPoints.Add(xOffset);

				// Don't allow the x or z values to clip within the range
				int zOffset = Random.Range(-m_range, m_range);
				while (zPoints.Count < totalPossible && (Mathf.Abs(zOffset) < m_minRange || zPoints.Contains(zOffset)))
				{
					zOffset = Random.Range(-m_range, m_range);
				}
				zPoints.Add(zOffset);

				if (xPoints.Count >= totalPossible && zPoints.Count >= totalPossible)
				{
					break;
				}

				Vector3 targetPosition = m_targetCharacter.Transform.position;
				Vector3 offsetPosition = targetPosition;
				offsetPosition.x += xOffset;
				offsetPosition.z += zOffset;

				Vector3 avoidDirection = offsetPosition - targetPosition;
				float totalDistance = avoidDirection.magnitude;
				avoidDirection /= totalDistance;

				// A capsule of radius 0.5 and height 2, starting just outside the target, is swept
				// toward the candidate; the hit distance tells how far free space extends.
				Vector3 start = targetPosition + new Vector3(0.0f, Radius, 0.0f) + Radius*avoidDirection;
				Vector3 end = start + new Vector3(0.0f, Height - Radius, 0.0f);
				RaycastHit hitInfo;
				isColliding = Physics.CapsuleCast(start, end, Radius, avoidDirection, out hitInfo, totalDistance);

				// The candidate is dropped if a ray from the target toward it hits Default or
				// IgnoreCameraCuller geometry, or if there is no Default ground within 5 units
				// below it.
				bool collidesWithTargetLookDirection = Physics.Raycast(m_targetCharacter.transform.position,
					(offsetPosition - m_targetCharacter.transform.position).normalized,
					(m_targetCharacter.transform.position - offsetPosition).magnitude,
					1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("IgnoreCameraCuller"));

				// Make sure that this location has ground beneath it
				bool isFloorBelow = Physics.Raycast(offsetPosition, Vector3.down, 5.0f, 1 << LayerMask.NameToLayer("Default"));

				// If it is colliding, we want to be clsoer than the hit, but not too close
				if (!collidesWithTargetLookDirection && isFloorBelow)
				{
					// A candidate is accepted when the sweep is clear. It is also accepted when
					// the sweep hit a non-trigger collider far enough away that stopping 0.5 short
					// still leaves at least minRange. For example, a hit at 4.5 with minRange 2
					// places the spot 4 units out along the same direction.
					if (!isColliding || (!hitInfo.collider.isTrigger && (hitInfo.distance - Radius) >= m_minRange))
					{
						if (isColliding)
						{
							offsetPosition = m_targetCharacter.transform.position + avoidDirection*(hitInfo.distance - Radius);
						}
						m_nextSpawnPosition = offsetPosition;
						m_spawnPositionFound = true;
						break;
					}
				}
			}

			// We ran out of option, teleport to current position
			if (!m_spawnPositionFound)
			{
				m_nextSpawnPosition = Character.transform.position;
				m_spawnPositionFound = true;
			}
		}

		private void SpawnParticles()
		{
			m_particles = ResourceFactory.InstantiateResource(m_particlePrefabName);
			m_particles.transform.position = m_nextSpawnPosition;

			SfxLibrary.Instance.SfxSkill("SandWitchTeleport");
		}

		private void SpawnCharacter()
		{
			// Set where we want to spawn
			Character.DesiredRotation = Quaternion.LookRotation(m_targetCharacter.transform.position - m_nextSpawnPosition);
			Character.transform.position = m_nextSpawnPosition;

			// Report that we found a spot
			for (int rendererIndex = 0; rendererIndex < m_meshRenderers.Length; ++rendererIndex)
			{
				// Re-shows the meshes that TeleportOutState hid and restores the collision it
				// disabled.
				m_meshRenderers[rendererIndex].enabled = true;
			}
			Character.EnableCollision(true);

			SfxLibrary.Instance.SfxSkill("CptSteamHammerWhirl");
		}

		private void DurationElapsed()
		{
			Character.State = new MovementState(Character);
			// m_aiController is set only for characters not under player control, so only AI
			// characters get a GuardState.
			if (m_aiController != null)
			{
				m_aiController.State = new AiStates.GuardState(m_aiController);
			}
		}
	}
}
