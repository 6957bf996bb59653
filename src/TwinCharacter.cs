/*
 * Moves a companion object that follows a root Character. It steers through a CharacterController
 * toward DesiredPosition and turns toward DesiredRotation. Awake records the parent's local
 * position as a home offset, and Start places the twin at that offset in the root's space. Each
 * FixedUpdate sets a horizontal velocity toward the target, snaps into place once close unless
 * touching the other twin, adds gravity and moves. Contact with another TwinCharacter sets
 * m_isTouchingTwin, and the root's swipe-trail event switches the child weapon trail.
 */
using UnityEngine;

public class TwinCharacter : MonoBehaviour {

    private const float Acceleration = 1f;
    private const float SpeedModifier = 1f;
    private const float RotationSpeed = 20f;

    private const float DesiredDistanceToRoot = 0.15f;
    private const float MinDistanceToRotateToTarget = 0.15f;

    private Vector3 m_desiredPosition;
    private Quaternion m_desiredRotation;

    private float m_speed;
    private Vector3 m_homeLocalPosition;
    private CharacterController m_characterController;
    private Vector3 m_velocity;

    private Character m_rootCharacter;

    private bool m_isTouchingTwin;

    private Xft.XWeaponTrail m_weaponTrail;
    private bool m_allowRotation = true;

    public bool AllowRotation {
        get { return m_allowRotation; }
        set { m_allowRotation = value; }
    }

    public Character RootCharacter {
        get {
            return m_rootCharacter;
        }
        set {
            m_rootCharacter = value;
        }
    }

    public Vector3 DesiredPosition {
        get { return m_desiredPosition; }
        set { m_desiredPosition = value; }
    }

    public Quaternion DesiredRotation {
        get { return m_desiredRotation; }
        set { m_desiredRotation = value; }
    }

    public float Speed {
        get { return m_speed; }
        set { m_speed = value; }
    }

    public Vector3 Velocity {
        get { return m_velocity; }
        set { m_velocity = value; }
    }

    private void Awake() {
        gameObject.SetLayerRecursively( gameObject.layer );
        m_characterController = GetComponent<CharacterController>();
        m_weaponTrail = GetComponentInChildren<Xft.XWeaponTrail>();

        // Needs a parent. Its local position becomes the offset that Start transforms through the
        // root character.
        m_homeLocalPosition = transform.parent.localPosition;

        if ( m_weaponTrail != null ) {
            m_weaponTrail.Deactivate();
        }
    }
	void Start () {
        m_velocity = Vector3.zero;
        // Relies on RootCharacter being assigned already; TransformPoint turns the stored offset
        // into a world position relative to the root.
        transform.position = RootCharacter.transform.TransformPoint(m_homeLocalPosition);
        DesiredPosition = RootCharacter.transform.TransformPoint(m_homeLocalPosition);
    }

    void OnEnable() {
        // m_rootCharacter must be set before this runs, since the subscription dereferences it.
        m_rootCharacter.OnSwipeTrailUpdate += OnSwipeTrailUpdate;
    }

    void OnDisable() {
        m_rootCharacter.OnSwipeTrailUpdate -= OnSwipeTrailUpdate;
    }

    void OnSwipeTrailUpdate( Character character, bool isActiveNow ) {
        // Ignores calls whose character is not this twin's root.
        if ( character != m_rootCharacter ) {
            return;
        }
        if ( m_weaponTrail == null ) {
            return;
        }
        if ( isActiveNow ) {
            m_weaponTrail.Activate();
        } else {
            m_weaponTrail.Deactivate();
        }
    }

    void FixedUpdate() {
        var heading = DesiredPosition - transform.position;
        // With a threshold of 0.15, a target 1 unit away makes the twin move, while one 0.1 away
        // counts as arrived.
        var isMovingToTarget = (heading.magnitude > DesiredDistanceToRoot);

        if (isMovingToTarget) {
            var direction = heading.normalized;
            // Speed follows the root's MaxSpeed, since SpeedModifier is 1. Only x and z are
            // overwritten, so y keeps the fall speed built up by gravity.
            var shift = direction * m_rootCharacter.MaxSpeed * SpeedModifier;

            m_velocity.x = shift.x;
            m_velocity.z = shift.z;
            var direction2 = m_velocity;
            direction2.y = 0;

            if (heading.magnitude > DesiredDistanceToRoot) {
                DesiredRotation = Quaternion.LookRotation(direction2.normalized);
            }
        }
        else if(!isMovingToTarget && !m_isTouchingTwin)
        {
            // Snaps exactly onto the target only when not in contact with the other twin; in
            // contact it just stops.
            transform.position = DesiredPosition;
            m_velocity = Vector3.zero;
        }
        else {
            m_velocity = Vector3.zero;
        }

        // Gravity is added every step, so even a stopped twin moves slightly downward on each
        // Move.
        m_velocity += GameplayManager.Instance.Gravity * Time.deltaTime;

        m_characterController.Move(m_velocity * Time.deltaTime);

        // Hack to fix thrown state (when it's not an animation)
        if ( m_characterController.velocity.magnitude <= 0.4f ) {
            // Below 0.4 units per second of actual controller motion, the twin takes the root's
            // facing instead of its travel direction.
            DesiredRotation = RootCharacter.DesiredRotation;
        }

        if ( !m_allowRotation ) {
            return;
        }
        // Time.deltaTime here is the fixed step: at 0.02 s the factor is 20 × 0.02 = 0.4, closing
        // 40% of the remaining angle each step.
        transform.rotation = Quaternion.Slerp( transform.rotation, DesiredRotation, RotationSpeed * Time.deltaTime );
    }

	void LateUpdate () {
	
	}
    
    void OnTriggerEnter(Collider collider)
    {
    }

    void OnTriggerStay(Collider collider)
    {
        if (m_rootCharacter == null)
        {
            return;
        }
        if (collider.GetComponent<TwinCharacter>() == null) {
            return;
        }
        
        // Counts as animating movement unless the root's base-layer state is Idle, Run, Victory or
        // InactiveIdle.
        bool isAnimatingMovement = !(m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
            m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).IsName("Run") ||
            m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory") ||
            m_rootCharacter.Animator.GetCurrentAnimatorStateInfo(0).IsName("InactiveIdle"));

        var direction = collider.gameObject.transform.position - transform.position;
        direction.y = 0;
        // Blocks only in those states and when the other twin lies ahead on the flat plane,
        // meaning a positive dot product with forward. The touching flag then stops FixedUpdate
        // from snapping.
        if (!isAnimatingMovement && Vector3.Dot(direction.normalized, transform.forward) > 0)
        {
            m_isTouchingTwin = true;
            m_velocity = Vector3.zero;
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            m_isTouchingTwin = false;
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    void OnTriggerExit(Collider collider)
    {
        if(collider.GetComponent<TwinCharacter>() == null) {
            return;
        }
        // Leaving contact lets FixedUpdate snap to the target again.
        m_isTouchingTwin = false;
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
