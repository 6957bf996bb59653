/*
 * Moves the AI toward its target and hands over to a fight state once within
 * MaxDesiredDistanceToEnemy. Each update counts down the shared attack timer and may fire a skill,
 * then applies a leash that leaves for follow, patrol or return-to-origin states. While chasing,
 * it claims a surround point on the target for an approach offset and steers along a navmesh path
 * toward that spot. Attacks use the controller's attack pattern when one applies, else a weighted
 * random skill, and RollNextAttack sets the next delay.
 */
using UnityEngine;

namespace AiStates
{
    public class ChaseEnemyState : AiState
    {
        private const bool CanDestroyObstructions                       = false;
        private const float TimePerCheckForDestructible                 = 0.25f;

        private Vector3 m_targetPosition;
        private Vector3 m_desiredOffsetFromTargetPosition               = Vector3.zero;
        private float m_timeUntilCheckForDestructible;

        public ChaseEnemyState(AiController aiController, Character initialTarget) : base (aiController)
        {
            // Runs when the state is constructed, before the State setter exits the previous
            // state, so that state's OnExit already sees the new target.
            m_aiController.TargetEnemy = initialTarget;
        }

        public override void OnEnter()
        {
            base.OnEnter();


        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // The countdown runs while chasing, so skills in range can fire before the fight state
            // is reached.
            m_aiController.TimeUntilDesireAttack -= Time.deltaTime;
            if (m_aiController.TimeUntilDesireAttack <= 0.0f)
            {
                OnTimeUntilNextAttackElapse();
            }
            
            if (m_aiController.TargetEnemy != null)
            {
                if (m_aiController.CharacterToFollow != null)
                {
                    Vector3 leaderPosition = m_aiController.CharacterToFollow.Transform.position;
                    Vector3 botPosition = m_aiController.transform.position;

                    if ((leaderPosition - botPosition).magnitude > m_aiController.MaxFollowDistance)
                    {
                        m_aiController.TargetEnemy.UnregisterCharacterFromSurroundPoint(m_aiController.Character);

                        m_aiController.State = new FollowPlayerState(m_aiController);

                        return;
                    }
                }
                else if (m_aiController.PathFollowBehavior.PointPath != null)
                {
                    // The leash measures the target's distance from LastPatrolPosition, not the
                    // bot's; beyond MaximumChaseDistance the target is dropped and patrolling
                    // resumes.
                    Vector3 vec2OriginPosition = m_aiController.LastPatrolPosition - m_aiController.TargetEnemy.transform.position;
                    vec2OriginPosition.y = 0.0f;

                    float distanceToOrigin = vec2OriginPosition.magnitude;
                    if (distanceToOrigin > m_aiController.MaximumChaseDistance)
                    {
                        m_aiController.TargetEnemy.UnregisterCharacterFromSurroundPoint(m_aiController.Character);

                        m_aiController.TargetEnemy = null;

                        m_aiController.State = new PatrolState(m_aiController);

                        return;
                    }
                }
                else
                {
                    // Without a path the origin is the anchor, and the target is kept when
                    // returning there.
                    Vector3 vec2OriginPosition = m_aiController.OriginPosition - m_aiController.TargetEnemy.transform.position;
                    vec2OriginPosition.y = 0.0f;

                    float distanceToOrigin = vec2OriginPosition.magnitude;
                    if (distanceToOrigin > m_aiController.MaximumChaseDistance)
                    {
                        m_aiController.TargetEnemy.UnregisterCharacterFromSurroundPoint(m_aiController.Character);

                        m_aiController.State = new ReturnToOriginState(m_aiController);

                        return;
                    }
                }

            }

            // TargetClosestEnemy may find nobody, in which case this branch retries on the next
            // update.
            if (m_aiController.TargetEnemy == null)
            {
                m_aiController.TargetClosestEnemy();
            }
            else
            {
                Vector3 enemyPosition = m_aiController.TargetEnemy.transform.position;

                // Points from the target back toward the bot; it is normalized before y is zeroed,
                // so on uneven ground its length is under 1.
                Vector3 vec2Enemy = m_aiController.TargetEnemy.transform.position - m_aiController.transform.position;
                vec2Enemy.Normalize();
                vec2Enemy.y = 0.0f;
                vec2Enemy.x = -vec2Enemy.x;
                vec2Enemy.z = -vec2Enemy.z;

                SurroundPoint surroundPoint = m_aiController.TargetEnemy.CharacterOccupyingSurroundPoint(m_aiController.Character);
                // An unregistered bot requests the open point nearest that direction; the offset
                // keeps its previous value until a later update sees the registration.
                if (surroundPoint == null)
                {
                    SurroundPoint closestSurroundPointTowardEnemy = m_aiController.TargetEnemy.GetClosestOpenSurroundPointToDirection(vec2Enemy);
                    if (closestSurroundPointTowardEnemy != null)
                    {
                        m_aiController.TargetEnemy.RegisterCharacterToSurroundPoint(m_aiController.Character, closestSurroundPointTowardEnemy);
                    }
                }
                else
                {
                    m_desiredOffsetFromTargetPosition = surroundPoint.Direction * m_aiController.MaxDesiredDistanceToEnemy;
                }

                if (!m_aiController.AttemptSurround)
                {
                    m_desiredOffsetFromTargetPosition = Vector3.zero;
                }

                Vector3 wouldBetterPosition = enemyPosition + m_desiredOffsetFromTargetPosition;

                NavMeshPath path = new NavMeshPath();
                NavMesh.CalculatePath(m_aiController.transform.position, wouldBetterPosition, NavMesh.AllAreas, path);
                // A failed path has no corners and a two-corner path is straight, so both keep the
                // spot. Otherwise the bot aims at the first corner more than 1 unit away
                // horizontally that is not at the enemy, falling back to corner 1.
                if (path.corners.Length > 2)
                {
                    int cornersCount = path.corners.Length;
                    wouldBetterPosition = path.corners[1];

                    for (int i = 0, count = cornersCount; i < count; ++i)
                    {
                        Vector3 cornerPosition = path.corners[i];

                        Vector3 botPosition = m_aiController.transform.position;

                        cornerPosition.y = 0.0f;
                        botPosition.y = 0.0f;
                        Vector3 vec2NextCorner = cornerPosition - botPosition;
                        float distanceToNextCorner = vec2NextCorner.magnitude;

                        if (distanceToNextCorner > 1.0f && !cornerPosition.AlmostEquals(enemyPosition, 0.1f))
                        {
                            wouldBetterPosition = cornerPosition;
                            break;
                        }
                    }
                }

                m_targetPosition = wouldBetterPosition;

                Vector3 currentBotPosition = m_aiController.transform.position;
                Vector3 vec2BetterPosition = m_targetPosition - currentBotPosition;
                vec2BetterPosition.y = 0.0f;
                float distanceToBetterPosition = vec2BetterPosition.magnitude;

                Vector3 vec2MyEnemy = enemyPosition - currentBotPosition;
                vec2MyEnemy.y = 0.0f;
                float distanceToMyEnemy = vec2MyEnemy.magnitude;

                Debug.DrawLine(wouldBetterPosition + Vector3.up, wouldBetterPosition + Vector3.down);
                Debug.DrawLine(wouldBetterPosition, enemyPosition);

                // Distance to the enemy, not to the spot, decides the handover; Ranged and Coward
                // have no case, so they stay here without steering this frame.
                if (distanceToMyEnemy > m_aiController.MaxDesiredDistanceToEnemy)
                {
                    Vector3 wouldBetterDirection = vec2BetterPosition.normalized;
                    m_aiController.Character.DesireDirection(wouldBetterDirection);
                }
                else
                {
                    switch (m_aiController.AiFightingStyle)
                    {
                        case AiController.FightingStyle.Melee:
                            m_aiController.State = new MeleeFightState(m_aiController);
                            break;
                        case AiController.FightingStyle.SkillUser:
                            m_aiController.State = new SkillFightState(m_aiController, null);
                            break;
                    }
                }
            }

            m_timeUntilCheckForDestructible -= Time.deltaTime;
            if (m_timeUntilCheckForDestructible <= 0.0f)
            {
                m_timeUntilCheckForDestructible = TimePerCheckForDestructible;

                RaycastHit hit;
                // Anything on the Default layer within 3 units ahead, checked every 0.25 s, ends
                // the chase as if the target had died, but only when CanDestroyObstructions is set.
                Physics.Raycast(m_aiController.transform.position + Vector3.up * 0.5f, m_aiController.transform.forward, out hit, 3.0f, 1 << LayerMask.NameToLayer("Default"));
                if (CanDestroyObstructions && hit.collider != null)
                {
                    OnTargetEnemyDeath();
                }
            }
        }

        public override void OnFixedUpdate()
        {
            base.OnFixedUpdate();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void OnSeparation(Vector3 separationVector)
        {
            base.OnSeparation(separationVector);

            // A push more than about 104 degrees away from the current velocity (dot below -0.25)
            // abandons the chase for following or guarding; a zero push is ignored.
            float dot = Vector3.Dot(separationVector.normalized, m_aiController.Character.Velocity.normalized);
            float magnitude = separationVector.magnitude;
            if (dot < -0.25 && magnitude > 0.0f)
            {
                if (m_aiController.CharacterToFollow != null)
                {
                    m_aiController.State = new FollowPlayerState(m_aiController);
                }
                else
                {
                    m_aiController.State = new GuardState(m_aiController);
                }
            }
        }

        public override void OnAttackedByCharacter(Character character)
        {
            base.OnAttackedByCharacter(character);
            // Whoever lands a hit becomes the target, replacing the current one.
            m_aiController.TargetEnemy = character;
        }

        public override void OnTargetEnemyDeath()
        {
            base.OnTargetEnemyDeath();

            

            // The new state is entered before the target is cleared, so its OnEnter still sees the
            // old target.
            if (m_aiController.CharacterToFollow != null)
            {
                m_aiController.State = new FollowPlayerState(m_aiController);
            }
            else
            {
                m_aiController.State = new GuardState(m_aiController);
            }
            m_aiController.TargetEnemy = null;
        }

        protected virtual void OnTimeUntilNextAttackElapse()
        {
            if (m_aiController.TargetEnemy == null)
            {
                return;
            }

            // Faces the target on the horizontal plane before any skill is requested.
            Vector3 vec2Enemy = m_aiController.TargetEnemy.transform.position - m_aiController.transform.position;
            vec2Enemy.y = 0.0f;
            m_aiController.Character.DesireLookRotation(Quaternion.LookRotation(vec2Enemy.normalized));

            if (!m_aiController.HasAttackPattern)
            {
                AiSkillUsage aiSkillUsage = m_aiController.GetRandomSkillForTargetEnemy();

                // The default melee result is not fired here, so that fallback only sets a fresh
                // delay.
                if (!aiSkillUsage.SkillID.Equals(m_aiController.DefaultMeleeAttackSkillId))
                {
                    Debug.Log(m_aiController.Character.CharacterClass);

                    if (aiSkillUsage.SkillID.Equals("Heal"))
                    {
                        m_aiController.ProcessHealSkill(aiSkillUsage);
                    }
                    else
                    {
                        m_aiController.Character.DesireAttack(aiSkillUsage.SkillID);
                    }
                }

                RollNextAttack();
            }
            else
            {
                if (m_aiController.IsReadyForNextAttackInPattern)
                {
                    AiSkillUsage aiSkillUsage = m_aiController.GetNextSkillInPattern();

                    if (aiSkillUsage.SkillID.Equals("Heal"))
                    {
                        m_aiController.ProcessHealSkill(aiSkillUsage);
                    }
                    else
                    {
                        m_aiController.Character.DesireAttack(aiSkillUsage.SkillID);
                    }

                    RollNextAttack();

                    // Advancing after RollNextAttack means the index setter overwrites that roll
                    // with the next entry's MinTimeBeforeAbleToUse.
                    ++m_aiController.CurrentAttackPatternIndex;
                }
                else
                {
                    // Waits out the remaining cooldown; when it was zeroed for an unavailable
                    // skill, this retries on the next frame.
                    m_aiController.TimeUntilDesireAttack = m_aiController.TimeUntilNextAttackPatternAdvance;
                }
            }
        }

        protected void RollNextAttack()
        {
            // Float Random.Range includes both ends; with defaults 2 and 5 and the 0.25 modifier,
            // a first attack comes after 0.5 to 1.25 seconds.
            m_aiController.TimeUntilDesireAttack = Random.Range(m_aiController.MinAttackFrequency, m_aiController.MaxAttackFrequency);

            if (!m_aiController.HasThrownFirstAttack)
            {
                m_aiController.TimeUntilDesireAttack *= m_aiController.FirstAttackDelayModifier;
            }
        }
    }
}
