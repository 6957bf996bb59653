/*
 * Holds the character in a cowering animation until no enemy is within AggroRadius, then hands it
 * to guarding, or to patrolling when a patrol path exists.
 */
using UnityEngine;

namespace AiStates
{
    public class CowerState : AiState
    {
        public CowerState(AiController aiController) : base (aiController)
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();

            // The animation restarts from time 0 unless the character is in RescueVanishState.
            if (!(m_aiController.Character.State is CharacterStates.RescueVanishState))
            {
                m_aiController.Character.Animator.Play("Coward", 0, 0.0f);
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (m_aiController.Character.GetClosestEnemy(m_aiController.AggroRadius) == null)
            {
                if (m_aiController.PathFollowBehavior == null || m_aiController.PathFollowBehavior.PointPath == null)
                {
                    m_aiController.State = new AiStates.GuardState(m_aiController);
                }
                else
                {
                    m_aiController.State = new AiStates.PatrolState(m_aiController);
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // Playing Idle here means whichever state follows starts from the idle animation.
            m_aiController.Character.Animator.Play("Idle");
        }
    }
}
