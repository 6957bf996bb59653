/*
 * Drives a character through one skill animation. On enter it stops horizontal motion and starts
 * the animation named by the skill: a hard Play when coming from InactiveIdle or when crossfade is
 * off, otherwise a 0.35 s crossfade. Without player input, it also turns the character toward an
 * enemy in front. Animation events then start and stop a lunge, toggle look rotation or deactivate
 * the skill. The state returns to MovementState when the skill's animation finishes. On exit it
 * resets the trigger, ends the swipe trail, stops movement and fires the skill's ended event.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

using CharacterStates;

namespace CharacterStates
{
	public class SkillState : GroundedState
	{
		/// <summary>
		/// Only enemies within 50 degrees of the current forward direction and within 10 units are
		/// auto-faced on enter.
		/// </summary>
		private const float MaxDegreesToAutoTarget = 50.0f;

		private string m_skillName;

		/// <summary>
		/// Set only by a StartMovement animation event. While it is set, OnLateUpdate drives
		/// horizontal velocity and OnUpdate faces along it.
		/// </summary>
		private bool m_isMoving;
		private float m_currentSpeed;
		/// <summary>
		/// The clamped starting speed. Each new direction input restores m_currentSpeed to it,
		/// undoing the friction decay.
		/// </summary>
		private float m_totalSpeed;

		private static Dictionary<string, int> dp;
		
		private Vector3 m_movementDirection = Vector3.zero;

		private bool m_crossfadeAnimation;

		public SkillState(Character character, string skillName, bool crossfadeAnimation=true) : base(character)
		{
			m_skillName = skillName;
			m_crossfadeAnimation = crossfadeAnimation;
		}

		public override void OnEnter()
		{
			base.OnEnter();

			// Without an Animator the state plays nothing and has nothing to finish on, so enter
			// and update stop here.
			if (!Character.Animator)
			{
				return;
			}

			Character.StopXZVelocity();
			Character.Animator.ResetTrigger("InactiveIdle");

			// If we're currently idle, disable crossfade
			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			bool isEntryDefaultState = currentAnimatorStateInfo.IsName("InactiveIdle");
			if (isEntryDefaultState)
			{
				m_crossfadeAnimation = false;
			}

			if (m_crossfadeAnimation)
			{
				Character.Animator.CrossFade(m_skillName, 0.35f, 0, 0.0f);
			}
			else
			{
				Character.Animator.Play(m_skillName, 0, 0.0f);
			}

			// If the user isn't actively directing the character, auto-face the closest target
			if (Character.LastDesiredDirection.magnitude == 0.0f)
			{
				Character target = Character.GetClosestEnemy(Character.transform.forward, MaxDegreesToAutoTarget, 10.0f);
				if (target != null)
				{
					Vector3 dir = target.transform.position - Character.transform.position;
					dir.y = 0.0f;
					Character.DesiredRotation = Quaternion.LookRotation(dir);
				}
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (!Character.Animator)
			{
				return;
			}

			// Check if animation has completed
			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			bool isSkillAnimationComplete = currentAnimatorStateInfo.normalizedTime >= 1.0f
				&& (currentAnimatorStateInfo.IsName(m_skillName) || currentAnimatorStateInfo.IsTag(m_skillName));
			if (isSkillAnimationComplete)
			{
				Character.State = new MovementState(Character);
			}

			// If the character is moving, turn the character in that direction
			if (m_isMoving)
			{
				Vector3 desiredDirection = Character.Velocity;
				desiredDirection.y = 0.0f; // Ignore y-component
				if (desiredDirection != Vector3.zero)
				{
					Character.DesiredRotation = Quaternion.LookRotation(desiredDirection);
				}
			}
		}

		public override void OnLateUpdate()
		{
			base.OnLateUpdate();
		
			// Move the character based on movement direction and speed
			if (m_isMoving)
			{
				// m_movementDirection is zero right after StartMovement, so the lunge adds no
				// horizontal motion until a non-zero direction input arrives. Speed then shrinks
				// by 5% per late update; for example, 10 becomes about 5.99 after ten frames (10 ×
				// 0.95^10).
				Vector3 velocity = m_movementDirection*m_currentSpeed;
				// Only x and z come from the lunge; the vertical velocity is kept from the
				// character.
				velocity.y = Character.Velocity.y; // Retain original y-component
				Character.Velocity = velocity;

				// Friction
				m_currentSpeed *= 0.95f;
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			// Reset trigger when exiting
			if (Character.Animator)
			{
				Character.Animator.ResetTrigger(m_skillName);
			}
			Character.EndSwipeTrail();
			StopMovement();
			Skill skill;
			// TryGetValue lets skills that are absent from the map exit without firing an ended
			// event.
			if (Character.SkillMap.TryGetValue(m_skillName, out skill)) skill.FireSkillAttackEndedEvent();
		}

		public override void OnReceiveSkillFinishEvent()
		{
			base.OnReceiveSkillFinishEvent();
		}

		public override void OnDesireDirection(Vector3 desiredDirection)
		{
			base.OnDesireDirection(desiredDirection);

			if (!m_isMoving)
			{
				return;
			}

			// A zero input keeps the previous direction, so letting go of the input does not stop
			// a lunge.
			if (desiredDirection == Vector3.zero)
			{
				return;
			}

			m_movementDirection = desiredDirection;
			m_currentSpeed = m_totalSpeed;
		}

		private void StartMovement(float movementSpeed)
		{
			m_isMoving = true;

			m_currentSpeed = movementSpeed;
			// Clamps into [MinSpeed, MaxSpeed]; with a range of 2 to 8, an event speed of 12
			// becomes 8 and a speed of 1 becomes 2.
			if (m_currentSpeed > Character.MaxSpeed)
			{
				m_currentSpeed = Character.MaxSpeed;
			}
			else if (m_currentSpeed < Character.MinSpeed)
			{
				m_currentSpeed = Character.MinSpeed;
			}
			m_totalSpeed = m_currentSpeed;
			m_movementDirection = Vector3.zero;
		}

		private void StopMovement()
		{
			m_isMoving = false;
			m_currentSpeed = 0.0f;
			m_movementDirection = Vector3.zero;
			Character.Velocity = Vector3.zero;
		}

		/// <summary>
		/// Virtual so that subclasses can extend the look-rotation toggles driven by animation
		/// events.
		/// </summary>
		protected virtual void DisableLookRotation()
		{
			Character.RotateToDesiredRotation = false;
		}

		protected virtual void EnableLookRotation()
		{
			Character.RotateToDesiredRotation = true;
		}

		public override void OnAnimationEvent(string eventParameter)
		{
			base.OnAnimationEvent(eventParameter);

			// Events take the form "Name" or "Name,arg". StartMovement needs a float argument,
			// which float.Parse reads with the invariant culture and throws on if it is missing.
			string[] eventParameters = eventParameter.Split(',');
			string eventType = eventParameters[0];
			// Event types not listed here fall through the switch and are ignored.
			switch (eventType)
			{
				case "StartMovement":
				{
					float movementSpeed = float.Parse(eventParameters[1], System.Globalization.CultureInfo.InvariantCulture);
					StartMovement(movementSpeed);
				}
					break;
				case "StopMovement":
				{
					StopMovement();
				}
					break;
				case "DisableLookRotation":
				{
					DisableLookRotation();
				}
					break;
				case "EnableLookRotation":
				{
					EnableLookRotation();
				}
					break;
				case "DeactivateSkill":
				{
					Character.DeactivateSkill(m_skillName);
				}
					break;
			}
		}
	}
}
