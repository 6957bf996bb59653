using UnityEngine;

namespace AiStates
{
    public class FollowPlayerState : AiState
    {
        private const float TimePerEnemyCheck = 0.25f;
        private float m_timeUntilEnemyCheck = TimePerEnemyCheck;

        public FollowPlayerState(AiController aiController) : base(aiController)
        {
        }

        public override void OnUpdate()
        {
            // This function makes an AI movement vector out of a
            // 'Follow Point', this vector is created by taking a local-space point
            // with coordinates (0, 0, -2.5) and transforming it into a position relative
            // to the followed Character's position and orientation.

            // We do this so that the AI characters will move around relative to the player's character
            // moving around in the world. This means that if the player's character is
            // moving forwards and the AI character is following behind, it will keep
            // moving forwards along with the player's character, staying at the point
            // (0, 0, -2.5) relative to the Player's Character.


            // CALCULATE THE POINT TO MOVE TOWARDS

            if (m_aiController.CharacterToFollow == null)
            {
                return;
            }

            Transform characterToFollowTransform = m_aiController.CharacterToFollow.Transform;

            // Without a leader there is nothing to steer towards, so the update stops above.
            Vector3 summonerPosition = m_aiController.transform.position;
            float distanceToPlayer = (characterToFollowTransform.position - summonerPosition).magnitude;

            Vector3 followPoint = 2.5f * Vector3.back;

            Vector3 followPointWorld = characterToFollowTransform.TransformPoint(followPoint);
            Vector3 movementVector = followPointWorld - summonerPosition;

            float focusDistance = Mathf.Abs(distanceToPlayer - 2.5f);

            // Stops steering when distance to the leader is within 0.1 of 2.5, even if not at the
            // follow point itself.
            if (focusDistance <= 0.1f)
            {
                return;
            }

            m_aiController.Character.DesireDirection(movementVector.normalized);

        }

        public override void OnLateUpdate()
        {
            base.OnLateUpdate();

            if (m_aiController.CharacterToFollow != null)
            {
                // Enemies are only looked for while near the leader, so a straggler regroups
                // before it chases.
                if (m_aiController.IsWithinRangeOfLeader)
                {
                    m_timeUntilEnemyCheck -= Time.deltaTime;
                    if (m_timeUntilEnemyCheck <= 0.0f)
                    {
                        Character closestEnemy = m_aiController.Character.GetClosestEnemy(m_aiController.AggroRadius);
                        if (closestEnemy != null)
                        {
                            // Do a raycast check to make sure we're not going to consider an enemy through a wall
                            RaycastHit hit = new RaycastHit();
                            // Ray starts at 0.5 height but aims at the enemy's base, so the line
                            // slopes downward.
                            Physics.Raycast(m_aiController.transform.position + Vector3.up * 0.5f, closestEnemy.transform.position - m_aiController.transform.position, out hit, (closestEnemy.transform.position - m_aiController.transform.position).magnitude, 1 << LayerMask.NameToLayer("Default"));

                            // If we raycast hit something, the closest enemy isn't reachable
                            if (hit.collider == null)
                            {
                                m_aiController.State = new ChaseEnemyState(m_aiController, closestEnemy);
                            }
                        }

                        m_timeUntilEnemyCheck = TimePerEnemyCheck;
                    }
                }
            }
        }
    }
}
