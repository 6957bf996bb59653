/*
 * Keeps a pair of twin characters in formation around a root character that stands for both.
 * OnEnable records each twin's parent local position as a home offset, and the first LateUpdate
 * detaches those parents so the twins move in world space. Each FixedUpdate pulls stray twins
 * back, fixes their height, picks a lead twin from the root's movement direction and moves the
 * root onto it, copies the root's animation into both twins and refreshes their desired positions.
 * The root's attack and ground-clamp events also reset the twins to their home points.
 */
using UnityEngine;

using System.Collections.Generic;

public class TwinsManager : MonoBehaviour {

    /// <summary>
    /// Beyond this distance from the root, FixedUpdate drags a twin 10% of the way back each
    /// physics step.
    /// </summary>
    private const float MaxDistanceAllowedFromTwins = 3f;
    /// <summary>
    /// Largest height gap between a twin and the root before FixedUpdate snaps the twin to the
    /// root's height.
    /// </summary>
    private const float MaxYDifference = 0.25f;
    /// <summary>
    /// Set in Awake, so with several instances Instance returns the last one to wake.
    /// </summary>
    private static TwinsManager s_instance;

    [SerializeField]
    private Character m_rootCharacter;

    [SerializeField]
    private TwinCharacter[] m_twins;

    /// <summary>
    /// Twin the root was last moved onto; starts as the first twin and changes only when
    /// FixedUpdate finds another twin ahead in the movement direction.
    /// </summary>
    private TwinCharacter m_currentLeadTwin = null;

    /// <summary>
    /// Offsets in the root's local space, one per twin in m_twins order, read from each twin's
    /// parent before the parents are detached.
    /// </summary>
    private List<Vector3> m_localPositionHomeOffsets;

    /// <summary>
    /// Becomes true in the first LateUpdate; after that offsets are not recaptured, because a
    /// detached parent's localPosition would then be a world position.
    /// </summary>
    private bool m_unparentedTwins = false;

    /// <summary>
    /// Chooses whether FixedUpdate gives the twins the nearest home points or sends each back to
    /// its own.
    /// </summary>
    private TwinFormationMode m_twinFormationMode = TwinFormationMode.ClosestPoint;

    public static TwinsManager Instance
    {
        get { return s_instance; }
    }

    public TwinFormationMode TwinFormationMode
    {
        get { return m_twinFormationMode; }
        set { m_twinFormationMode = value; }
    }

    void Awake()
    {
        s_instance = this;
    }

    void OnEnable()
    {
        m_rootCharacter.OnExecuteAttack += OnExecuteAttack;
        m_rootCharacter.OnClampToGround += OnClampToGround;

        // Offsets are captured only while the twins are still parented, which is the first enable;
        // later enables reuse that list.
        if (!m_unparentedTwins)
        {
            m_localPositionHomeOffsets = new List<Vector3>();
        }

        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            TwinCharacter twinCharacter = m_twins[i];
            if (!m_unparentedTwins)
            {
                // Index i of the list matches index i of m_twins, which the methods reading
                // offsets 0 and 1 rely on.
                m_localPositionHomeOffsets.Add(twinCharacter.transform.parent.localPosition);
            }
            twinCharacter.RootCharacter = m_rootCharacter;
        }

        // The rest of the class reads m_twins[0] and m_twins[1], so at least two twins are
        // expected.
        m_currentLeadTwin = m_twins[0];
    }

    void OnDisable()
    {
        m_rootCharacter.OnExecuteAttack -= OnExecuteAttack;
        m_rootCharacter.OnClampToGround -= OnClampToGround;
    }

    private void OnClampToGround(Character character)
    {
        // Places each twin directly on its own home point through the root's current transform,
        // with no swapping.
        m_twins[0].transform.position = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[0]);
        m_twins[1].transform.position = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[1]);
    }

    private void OnExecuteAttack(Character character)
    {
        SetTwinsDesiredPositionToHomeOffsets();
    }

    /// <summary>
    /// Gives twin1 whichever home point is nearer to it and twin2 the other. Distances are measured
    /// from the twins' midpoint plus each offset rotated by this component's rotation, while the
    /// targets are computed from the root's transform. Example with identity rotation, offsets
    /// (0,0,1) and (1,0,0), twins at (0.9,0,0) and (-0.9,0,0): twin1 is about 1.35 from the first
    /// point and 0.1 from the second, so twin1 gets offset 1 and twin2 offset 0.
    /// </summary>
    private void SetTwinsDesiredPositionToHomeOffsets()
    {
        int twinsLen = m_twins.Length;
        TwinCharacter twin1 = m_twins[0];
        TwinCharacter twin2 = m_twins[1];
        Vector3 playerpos = (twin1.transform.position + twin2.transform.position) / 2;
        
        //calculate close position
        var distanceForward = (playerpos + (base.transform.rotation * m_localPositionHomeOffsets[0]) - twin1.transform.position).magnitude;
        var distanceRight = (playerpos + (base.transform.rotation *  m_localPositionHomeOffsets[1]) - twin1.transform.position).magnitude;
        if (distanceForward < distanceRight)
        {
            twin1.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[0]);
            twin2.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[1]);
        }
        else
        {
            twin1.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[1]);
            twin2.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[0]);
        }
    }

    /// <summary>
    /// Sends each twin back to its own home point regardless of distance.
    /// </summary>
    public void ReturnToOriginalPositions()
    {
        TwinCharacter twin1 = m_twins[0];
        TwinCharacter twin2 = m_twins[1];
       
        twin1.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[0]);
        twin2.DesiredPosition = m_rootCharacter.transform.TransformPoint(m_localPositionHomeOffsets[1]);
    }

    void FixedUpdate()
    {
        int twinsLen = m_twins.Length;

        // The root's desired rotation is applied first so the TransformPoint calls later in this
        // step use it.
        m_rootCharacter.transform.rotation = m_rootCharacter.DesiredRotation;

        bool animatedThisFrame = false;
        for (int i = 0; i < twinsLen; ++i)
        {
            TwinCharacter twin = m_twins[i];

            // diff is taken before any correction, so both checks below use the twin's position at
            // the start of the step.
            Vector3 diff = twin.transform.position - m_rootCharacter.transform.position;
            float diffMagnitude = diff.magnitude;
            // Example: a twin 5 units from the root moves 10% of the way, to 4.5 units, and keeps
            // being pulled on later steps while it stays beyond 3.
            if (diffMagnitude > MaxDistanceAllowedFromTwins)
            {
                //move the twin toward the player somewhat
                twin.transform.position = Vector3.Lerp(twin.transform.position, m_rootCharacter.transform.position, 0.1f);

                //zero out vertical velocity
                Vector3 velocity = twin.Velocity;
                // Only the vertical part of the twin's velocity is cleared; horizontal velocity is
                // kept.
                velocity.y = 0f;
                twin.Velocity = velocity;

                // A pulled twin blocks the lead switch below for this step, so the root is not
                // moved onto a twin that is being repositioned.
                animatedThisFrame = true;
            }
           
            if (Mathf.Abs(diff.y) > MaxYDifference)
            {
                // Keeps x and z and takes only the root's height, so a twin 0.4 above the root
                // drops to the root's level.
                twin.transform.position = new Vector3(twin.transform.position.x, m_rootCharacter.transform.position.y, twin.transform.position.z);
            }
        }

        // Lead selection runs only while there is a movement direction; a zero direction keeps the
        // current lead.
        if (m_rootCharacter.LastDesiredDirection.magnitude > 0f)
        {
            // -10 is below any dot product of unit vectors, so it marks that no candidate has been
            // accepted yet.
            float maxDot = -10f;
            TwinCharacter newLeadTwin = null;

            Vector3 playerPos = (m_twins[0].transform.position + m_twins[1].transform.position) / 2f;

            //determine who the new lead twin is, based on the character's current direction
            if (m_rootCharacter.LastDesiredDirection.magnitude > 0f)
            {
                for (int i = 0; i < twinsLen; ++i)
                {
                    TwinCharacter twin = m_twins[i];
                    Vector3 position = twin.transform.position;
                    Vector3 directionToTwin = position - playerPos;
                    directionToTwin.y = 0f;
                    // Flattened and normalized so the dot product below is the cosine of the
                    // horizontal angle between the twin's side of the pair and the movement
                    // direction.
                    directionToTwin.Normalize();

                    float dot = Vector3.Dot(directionToTwin, m_rootCharacter.LastDesiredDirection.normalized);
                    if ((maxDot == -10f) || (dot > maxDot))
                    {
                        // A twin qualifies only within 60 degrees of the direction. Example:
                        // moving along +x, the twin on the +x side scores 1 and becomes the
                        // candidate, while the one on the -x side scores -1 and is ignored; moving
                        // along +z with twins on the x axis, neither qualifies and the lead stays.
                        if (dot > 0.5f)
                        {
                            maxDot = dot;
                            newLeadTwin = twin;
                        }
                    }
                }

                //finally, if we've got a new lead twin, then move the character toward it
                if (newLeadTwin != m_currentLeadTwin && newLeadTwin != null && !animatedThisFrame)
                {
                    m_currentLeadTwin = newLeadTwin;

                    // Moves the root by the full offset to the new lead through its
                    // CharacterController, so collisions can stop it short.
                    m_rootCharacter.CharacterController.Move(m_currentLeadTwin.transform.position - m_rootCharacter.transform.position);
                }
            }
        }

        for (int i = 0; i < twinsLen; ++i)
        {
            TwinCharacter twin = m_twins[i];

            Animator twinAnimator = twin.GetComponent<Animator>();
            // Each physics step forces every twin into the root's current layer-0 state at the
            // same normalized time, keeping their animations in step with the root.
            twinAnimator.Play(m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).nameHash, 0, m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime);

            // The Speed parameter and the Speed property both come from the twin's own
            // CharacterController velocity, not the root's.
            twinAnimator.SetFloat("Speed", twin.GetComponent<CharacterController>().velocity.magnitude);
            twin.Speed = twin.GetComponent<CharacterController>().velocity.magnitude;

            // Formation targets are refreshed only while the root's velocity magnitude is above
            // 0.1.
            if (m_rootCharacter.Velocity.magnitude > 0.1f)
            {
                bool isTwinRunning = twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("Victory")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("Run")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("InactiveIdle")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("Flurry")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("SpinAttack")
                    || twinAnimator.GetCurrentAnimatorStateInfo(0).IsName("SpeedSlice");
                //this may fail when the player is just moving back and forth, but that's rare and very unlikely given the player mechanics
                bool isMatchingAnimation = twinAnimator.GetCurrentAnimatorStateInfo(0).nameHash == m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).nameHash;

                // A twin in an unlisted state, or in a state different from the root's, skips the
                // refresh unless the root's decaying velocity is above 0.1.
                if (!isTwinRunning || !isMatchingAnimation)
                {
                    if (m_rootCharacter.DecayingVelocity.magnitude <= 0.1f)
                        continue;
                }

                // This runs inside the per-twin loop and the called methods set both twins, so one
                // step can assign the targets once for each qualifying twin.
                switch (m_twinFormationMode)
                {
                    case TwinFormationMode.ClosestPoint:
                        SetTwinsDesiredPositionToHomeOffsets();
                        break;
                    case TwinFormationMode.OriginalPoint:
                        ReturnToOriginalPositions();
                        break;
                }
            }
            
        }
    }

    public void LateUpdate()
    {
        if (!m_unparentedTwins)
        {
            for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
            {
                TwinCharacter twinCharacter = m_twins[i];
                // Detaches each twin's parent rather than the twin, after OnEnable has already
                // read the parents' local positions.
                twinCharacter.transform.parent.parent = null;
                m_unparentedTwins = true;
            }
        }
    }

    /// <summary>
    /// Passing false restores collision between the two twins' colliders; DisableCollision passes
    /// true to ignore it.
    /// </summary>
    public void EnableCollision()
    {
        Physics.IgnoreCollision(m_twins[0].collider, m_twins[1].collider, false);
    }

    public void DisableCollision()
    {
        Physics.IgnoreCollision(m_twins[0].collider, m_twins[1].collider, true);
    }

    public void DisableRotation()
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            m_twins[i].AllowRotation = false;
        }
    }

    public void EnableRotation()
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            m_twins[i].AllowRotation = true;
        }
    }

    public void EnableRenderers(bool enable)
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            // Renderers on the twin and all its children are collected on each call, so renderers
            // added later are included.
            Renderer[] renderers = m_twins[i].gameObject.GetComponentsInChildren<Renderer>();
            for (int j = 0, jLen = renderers.Length; j < jLen; ++j)
            {
                renderers[j].enabled = enable;
            }
        }
    }

    /// <summary>
    /// Reports the enabled state of the first renderer of the first twin that has any, as the state
    /// of all; false when no twin has a renderer.
    /// </summary>
    public bool AreRenderersEnabled()
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            Renderer[] renderers = m_twins[i].gameObject.GetComponentsInChildren<Renderer>();
            if (renderers.Length > 0)
            {
                return renderers[0].enabled;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the same trigger on every twin's Animator; ResetTrigger clears it the same way.
    /// </summary>
    public void SetTrigger(string triggerName)
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            TwinCharacter twinCharacter = m_twins[i];
            Animator twinAnimator = twinCharacter.GetComponent<Animator>();
            twinAnimator.SetTrigger(triggerName);
        }
    }

    public void ResetTrigger(string triggerName)
    {
        for (int i = 0, iLen = m_twins.Length; i < iLen; ++i)
        {
            TwinCharacter twinCharacter = m_twins[i];
            Animator twinAnimator = twinCharacter.GetComponent<Animator>();
            twinAnimator.ResetTrigger(triggerName);
        }
    }

    public Transform GetTwinTransform(bool isMale)
    {
        // Returns index 0 for true and index 1 for false, so m_twins must list the twins in that
        // order.
        return m_twins[isMale ? 0 : 1].transform;
    }
}
