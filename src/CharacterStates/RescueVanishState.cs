/*
 * Plays a rescue vanish sequence for a character: a cheer animation, then after a delay a particle
 * effect and a switch of the character's child materials to an additive transparent shader. The
 * added color then fades from black to white, alpha fades to zero, and finally the character is
 * deactivated and a static event is raised. OnUpdate runs these phases in strict order through
 * three timers, and each phase starts only once the previous timer has run out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CharacterStates
{
	public class RescueVanishState : CharacterState
	{
		public delegate void RescueVanishHandler(Character character);
		/// <summary>
		/// Raised once, right after the character has been deactivated at the end of the alpha
		/// fade. Subscribers are static, so they hear about every vanishing character.
		/// </summary>
		public static event RescueVanishHandler RescueVanishEvent;

		private static float FadeToWhiteDuration = 0.75f;
		private static float FadeDuration = 0.25f;
		private static float StartFadeDelay = 2.0f;
		private float m_time;
		private float m_fadeToWhiteTime;
		private List<Material> m_materials;
		/// <summary>
		/// Counts down first; the white and alpha fades stay idle until it reaches zero.
		/// </summary>
		private float m_timeUntilDelayElapse = StartFadeDelay;

		public RescueVanishState(Character character) : base(character)
		{
			m_materials = new List<Material>();
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Character.Animator.Play("Cheer");
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (m_timeUntilDelayElapse > 0.0f)
			{
				m_timeUntilDelayElapse -= Time.deltaTime;
				if (m_timeUntilDelayElapse <= 0.0f)
				{
					GameObject rescueFX = ResourceFactory.LoadResource<GameObject>("Particles/RescueFX");
					GameObject.Instantiate(rescueFX, Character.transform.position, Quaternion.identity);

					// Change the child renderer materials
					Renderer[] childRenderers = Character.GetComponentsInChildren<Renderer>();
					for (int rendererIndex = 0, rendererCount = childRenderers.Length; rendererIndex < rendererCount; ++rendererIndex)
					{
						// Reading renderer.materials hands back per-renderer material instances,
						// so the shader swap affects only this character. The collected instances
						// are kept in m_materials and driven by the later fades.
						for (int materialIndex = 0, materialCount = childRenderers[rendererIndex].materials.Length; materialIndex < materialCount; ++materialIndex)
						{
							Material material = childRenderers[rendererIndex].materials[materialIndex];
							material.shader = Shader.Find("Shader Forge/TransparentColorAdd");
							material.SetColor("_Color", new Color(0.0f, 0.0f, 0.0f));
							material.SetFloat("_Alpha", 1.0f);
							m_materials.Add(material);
						}
					}
				}
			}
			else if (m_fadeToWhiteTime < FadeToWhiteDuration)
			{
				m_fadeToWhiteTime += Time.deltaTime;

				for (int rendererIndex = 0, rendererCount = m_materials.Count; rendererIndex < rendererCount; ++rendererIndex)
				{
					Material material = m_materials[rendererIndex];
					// Simplifies to m_fadeToWhiteTime / FadeToWhiteDuration: at 0.375 s elapsed
					// this is 1 - 0.375/0.75 = 0.5, mid grey.
					float colorValue = 1.0f - (FadeToWhiteDuration - m_fadeToWhiteTime) / FadeToWhiteDuration;
					material.SetColor("_Color", new Color(colorValue, colorValue, colorValue));
				}
			}
			else if (m_time < FadeDuration)
			{
				m_time += Time.deltaTime;

				for (int rendererIndex = 0, rendererCount = m_materials.Count; rendererIndex < rendererCount; ++rendererIndex)
				{
					Material material = m_materials[rendererIndex];
					// Alpha runs from 1 down to 0 over 0.25 s; at 0.1 s elapsed it is (0.25 - 0.1)
					// / 0.25 = 0.6.
					material.SetFloat("_Alpha", (FadeDuration - m_time) / FadeDuration);
				}

				// Disable character - indicates this is complete
				if (m_time >= FadeDuration)
				{
					Character.gameObject.SetActive(false);

					if (RescueVanishEvent != null)
					{
						RescueVanishEvent(Character);
					}
				}
			}
		}
	}
}
