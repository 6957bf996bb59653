/*
 * Performs the first half of a teleport. It pauses the character's AI, spawns the particle prefab
 * at the character and counts down the given duration. Once less than half a second remains, it
 * hides the character's skinned meshes and turns collision off. When the duration runs out, it
 * hands over to a TeleportInState built from the same target, prefab, duration and ranges, which
 * makes the character reappear elsewhere.
 */
using UnityEngine;

namespace CharacterStates
{
	public class TeleportOutState : CharacterState
	{
		/// <summary>
		/// Seconds before the end at which the character vanishes; with a duration of 0.5 or less,
		/// it vanishes on the first update.
		/// </summary>
		private const float TimeOffsetToDisappear = 0.5f;

		private SkinnedMeshRenderer[] m_meshRenderers;
		private Character m_targetCharacter;
		private Vector3 m_nextSpawnPosition;
		private AiController m_aiController;
		private float m_totalDuration;
		private float m_duration;
		private bool m_hasDisappeared;
		private int m_range;
		private int m_minRange;
		private string m_particlePrefabName;
		private GameObject m_particles;

		public TeleportOutState(Character character, Character targetCharacter, string particlePrefabName, float duration, int range, int minRange)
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

			// The renderers are cached on enter so that DisappearCharacter hides the same set.
			m_meshRenderers = Character.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			
			// Disable the AI while it is teleporting
			if (!Character.IsPlayerControlled)
			{
				m_aiController = Character.gameObject.GetComponent<AiController>();
				m_aiController.State = null;
			}

			SpawnParticles();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// The clamp to zero below stops this branch after the hand-over, so DurationElapsed
			// runs once.
			if (m_duration != 0.0f)
			{
				m_duration -= Time.deltaTime;

				// Check for transition completion
				if (m_duration < 0.0f)
				{
					m_duration = 0.0f;
					// On this frame DisappearCharacter still runs below if it has not run yet,
					// since 0 is under the threshold.
					DurationElapsed();
				}

				// Check if we crossed the disappearing threshold
				if (!m_hasDisappeared && m_duration < TimeOffsetToDisappear)
				{
					DisappearCharacter();
					m_hasDisappeared = true;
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

		private void SpawnParticles()
		{
			m_particles = ResourceFactory.InstantiateResource(m_particlePrefabName);
			m_particles.transform.position = Character.transform.position;
		}

		private void DisappearCharacter()
		{
			for (int rendererIndex = 0; rendererIndex < m_meshRenderers.Length; ++rendererIndex)
			{
				m_meshRenderers[rendererIndex].enabled = false;
			}
			Character.EnableCollision(false);
		}

		private void DurationElapsed()
		{
			// Teleport again back in a different place
			Character.State = new TeleportInState(Character, m_targetCharacter, m_particlePrefabName, m_totalDuration, m_range, m_minRange);
		}
	}
}
