/*
 * Keeps a UI object over a world target by projecting the target through the world camera,
 * optionally clamping the result to a viewport rectangle, and mapping it back through the UI
 * camera. An optional pointer is shown when the clamp moved the object, or always if allowed, and
 * is turned toward the target. Subclasses call SetTarget and override Awake and Update, calling
 * the base versions. Once a target has been set and is later missing, the object destroys itself
 * when m_destroyOnTargetLost is on.
 */
using UnityEngine;


public class NGUIWorldSpaceObject : MonoBehaviour {

    public Camera m_worldCamera;
    public Camera m_uiCamera;

    public Transform m_transformTarget;

    /// <summary>
    /// x is added to and y subtracted from the target position, so a negative y raises the object.
    /// </summary>
    public Vector3 m_offset;

    /// <summary>
    /// Set by any SetTarget call, including one with null; it arms the self-destruct at the end of
    /// Update.
    /// </summary>
    private bool m_targetHasBeenSet;

    public bool m_clampToScreenSpace;
    /// <summary>
    /// Viewport bounds on a 0 to 1 scale; the pointer branch clamps to them even when
    /// m_clampToScreenSpace is off.
    /// </summary>
    [Range(0f, 1f)]
    public float m_left = 0f;
    [Range(0f, 1f)]
    public float m_right = 1f;
    [Range(0f, 1f)]
    public float m_up = 1f;
    [Range(0f, 1f)]
    public float m_down = 0f;

    public Transform m_pointer;
    public float m_pointerRotationOffset = 0f;

    public bool m_allowPointerOnScreen = false;

    public bool m_destroyOnTargetLost = true;

    protected virtual void Awake()
    {
        m_worldCamera = Camera.main;
        // Scans every camera and keeps the last one tagged UICamera; if none is tagged, m_uiCamera
        // keeps its inspector value.
        Camera[] cams = Camera.allCameras;
        for (int i = 0, iLen = cams.Length; i < iLen; ++i )
        {
            if (cams[i].CompareTag("UICamera"))
                m_uiCamera = cams[i];
        }
    }

    public void SetTarget(Transform target)
    {
        m_transformTarget = target;
        m_targetHasBeenSet = true;
    }
	
	protected virtual void Update () {
        // A destroyed target also tests false here.
        if (m_transformTarget)
        {
            Vector3 targetPosition = m_transformTarget.position;
            targetPosition.x += m_offset.x;
            targetPosition.y -= m_offset.y;

            //convert the world point to screen space
            Vector3 pointerScreen = m_worldCamera.WorldToNormalizedViewportPoint(targetPosition);

            //get the desired screen coordinates where the point should be
            Vector3 targetScreen = pointerScreen;
            targetScreen.z = 0f;
            if (m_clampToScreenSpace)
            {
                // Example: with bounds 0 to 1, a viewport x of 1.3 becomes 1 and a y of -0.2
                // becomes 0.
                if (targetScreen.x < m_left) { targetScreen.x = m_left; }
                if (targetScreen.x > m_right) { targetScreen.x = m_right; }
                if (targetScreen.y > m_up) { targetScreen.y = m_up; }
                if (targetScreen.y < m_down) { targetScreen.y = m_down; }
            }

            //get the world position of the desired position on the UI camera's screen
            Vector3 targetWorld = m_uiCamera.NormalizedViewportToWorldPoint(targetScreen);

            //use the world position of the screenspace object to place it at the desired world position
            targetWorld = m_uiCamera.transform.InverseTransformPoint(targetWorld);

            //set the position in the game
            gameObject.transform.localPosition = targetWorld;

            if (m_pointer)
            {
                //see if it's outside of the screen, and if it is, then activate the pointer, otherwise deactivate it
                bool outOfBounds = (targetScreen.x != pointerScreen.x || targetScreen.y != pointerScreen.y);
                // outOfBounds is true only when the clamp actually changed a coordinate, which
                // requires m_clampToScreenSpace to be on.
                m_pointer.gameObject.SetActive(outOfBounds || m_allowPointerOnScreen);

                //turn the pointer to point toward the target
                if (!outOfBounds && m_allowPointerOnScreen)
                {
                    m_pointer.transform.rotation = Quaternion.Euler(0, 0, m_pointerRotationOffset);
                }
                else
                {
                    // This branch needs GameplayManager.Instance and its PlayerCharacter to exist.
                    Vector3 diff = m_transformTarget.transform.position - GameplayManager.Instance.PlayerCharacter.transform.position;
                    float magnitude = diff.magnitude;
                    // Example: a target 40 units from the player puts the arrow origin 15 units
                    // along that direction; a target 8 units away uses the target position itself.
                    if (magnitude > 15f)
                    {
                        magnitude = 15f;
                    }

                    Vector3 arrowOrigin = GameplayManager.Instance.PlayerCharacter.transform.position + (diff.normalized * magnitude);
                    Debug.DrawLine(arrowOrigin, arrowOrigin + (Vector3.up * 100f));

                    Vector3 ns = m_worldCamera.WorldToNormalizedViewportPoint(arrowOrigin);

                    if (ns.x < m_left) { ns.x = m_left; }
                    if (ns.x > m_right) { ns.x = m_right; }
                    if (ns.y > m_up) { ns.y = m_up; }
                    if (ns.y < m_down) { ns.y = m_down; }

                    Vector3 worldPoint = m_uiCamera.NormalizedViewportToWorldPoint(ns);
                    worldPoint.z = 0f;
                    // Overwrites the localPosition set above, so in this branch the object sits at
                    // the clamped arrow point instead.
                    gameObject.transform.position = worldPoint;

                    diff.z = 0f;
                    Vector3 localPos = transform.localPosition;
                    // The angle comes from the object's local position, pointing away from the
                    // local origin: local (0,1) gives 0 degrees and (1,0) gives -90.
                    m_pointer.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -Mathf.Atan2(localPos.x, localPos.y) * Mathf.Rad2Deg));
                }
            }
        }
        else if (m_pointer)
        {
            m_pointer.gameObject.SetActive(false);
        }

        // Example: SetTarget(null) followed by an Update with no later SetTarget destroys the
        // object when m_destroyOnTargetLost is true.
        if (!m_transformTarget && m_destroyOnTargetLost && m_targetHasBeenSet)
        {
            Destroy(gameObject);
        }
	}
}
