/*
 * Base for AI states that hold their AiController, with empty virtual hooks to override.
 * AiController calls OnEnter and OnExit when State is assigned, the update hooks from its Unity
 * callbacks, and the rest on target death or invisibility, separation and being attacked.
 */
using UnityEngine;

namespace AiStates
{
    public abstract class AiState
    {
        protected AiController m_aiController;

        public AiState(AiController aiController)
        {
            m_aiController = aiController;
        }

        public virtual void OnEnter()
        {

        }

        public virtual void OnUpdate()
        {

        }

        public virtual void OnLateUpdate()
        {

        }

        public virtual void OnFixedUpdate()
        {

        }

        public virtual void OnExit()
        {

        }

        public virtual void OnTargetEnemyDeath()
        {

        }

        public virtual void OnSeparation(Vector3 separationVector)
        {

        }

        public virtual void OnAttackedByCharacter(Character character)
        {

        }
    }
}
