/*
 * Keeps a character that is waiting for rescue in the cowering animation while a floating pointer
 * UI object follows it. The pointer is instantiated on enter and handed back to the resource
 * factory on exit, so each enter is paired with one recycle.
 */
using UnityEngine;

namespace CharacterStates
{
	public class RescueWaitState : GroundedState
	{
		private GameObject m_floatingPointer;
		
		public RescueWaitState(Character character) : base(character)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Debug.Log("RescueWaitState::OnEnter()");

			// Start with a floating arrow
			m_floatingPointer = ResourceFactory.InstantiateResource("UI/FloatingRescuePointer");

			// Unclamped and with no rotation offset, the pointer tracks the character's transform
			// in world space.
			NGUIWorldSpaceObject nguiWorldSpaceObject = m_floatingPointer.GetComponent<NGUIWorldSpaceObject>();
			nguiWorldSpaceObject.m_clampToScreenSpace = false;
			nguiWorldSpaceObject.m_pointerRotationOffset = 0.0f;
			nguiWorldSpaceObject.m_transformTarget = Character.transform;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			Character.Animator.Play("Coward", 0);
		}

		public override void OnExit()
		{
			Debug.Log("RescueWaitState::OnExit()");

			base.OnExit();

			ResourceFactory.RecycleGameObject(m_floatingPointer);
		}
	}
}
