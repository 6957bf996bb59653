using System.Collections.Generic;
using UnityEngine;


namespace CharacterStates
{
	/// <summary>
	/// Character's victory state
	/// </summary>
	public class VictoryState : GroundedState
	{
		/// <summary>
		/// Delay after entering the state before the victory animation starts, in seconds.
		/// </summary>
		private const float TimeBeforePlayAnimation = .5f;
		
		private float m_timeUntilPlayAnimation = TimeBeforePlayAnimation;

		public VictoryState(Character character)
		: base(character)
		{

		}
		
		
		public override void OnEnter()
		{
			// Runs the grounded behaviour first, then cleans up every skill so none keeps acting
			// during the pose.
			base.OnEnter();

			List<Skill> skills = Character.Skills;
			if (skills != null) 
			{
				foreach (Skill skill in skills)
				{
					skill.Cleanup();
				}
			}
			
			// We're in an idle state so make sure we're animating in an idle state as well
			Character.Animator.SetFloat("Speed", 0);
			// Quickly idle as well before other animations clean up
			Character.Animator.Play("Idle", 0, 0);
			
		}
		
		public override void OnUpdate() 
		{
			base.OnUpdate();

			// Play animation after a bit to let hit torus explosion finish first
			if (m_timeUntilPlayAnimation > 0)
			{
				// Counts down once; the field is pinned to zero afterwards so the victory
				// animation and camera turn happen only once.
				m_timeUntilPlayAnimation -= Time.deltaTime;
				if (m_timeUntilPlayAnimation <= 0)
				{
					if (Character.Animator != null)
					{
                        Character.Animator.Play("Victory", 0, 0);
					}
					m_timeUntilPlayAnimation = 0;

					// face the camera
					Vector3 toCamera = Camera.main.transform.position - Character.transform.position;
					// Flattening the vector keeps the character upright, turning only around the
					// vertical axis.
					toCamera.y = 0;
					Character.DesiredRotation = Quaternion.LookRotation(toCamera);
				}
			}
		}
		
		public override void OnExit() 
		{
			base.OnExit();		
		}
	}
}
