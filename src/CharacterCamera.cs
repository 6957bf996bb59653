#pragma warning disable 618

using UnityEngine;

/// <summary>
/// A camera, which follows its intended target.
/// </summary>
public class CharacterCamera : MonoBehaviour {
    private Transform m_target;
    
    public Vector3 m_targetOffset;
    public float m_fov = 30f;
    
    private Camera m_camera;
    
    private Vector3 m_shakeOffset;
    private float m_shakeDuration;
    private float m_shakeMagnitude;
    
    private float m_currentZoomScale = 1f;
    private float m_desiredZoomScale = 1f;
    private float m_startZoomScale = 1f;
    private float m_currentZoomTime = 0f;
    private float m_zoomDuration = 1f;
    
    private CameraRaycastCuller m_cameraRaycastCuller;
    
    private const float LerpSpeed = 0.15f;

    /// <summary>
    /// The desired zoom scale of the character camera.
    /// </summary>
    public float DesiredZoomScale {
        get {
            return m_desiredZoomScale;
        }
    }
    
    /// <summary>
    /// Get the unity camera for this character camera.
    /// </summary>
    public Camera Camera {
        get {
            return m_camera;
        }
    }

    void Awake() {
        m_camera = GetComponent<Camera>();
        m_cameraRaycastCuller = GetComponent<CameraRaycastCuller>();
    }
    
    void Start() {
        m_camera.fieldOfView = m_fov;
    }
    
    void OnEnable() {
        Character.OnCharacterApplyDamage += OnCharacterApplyDamage;
        
        MissionManager.OnPrimaryObjectiveComplete += OnPrimaryObjectiveComplete;
    }
    
    void OnDisable() {
        Character.OnCharacterApplyDamage -= OnCharacterApplyDamage;
        
        MissionManager.OnPrimaryObjectiveComplete -= OnPrimaryObjectiveComplete;
    }
    
    private void OnPrimaryObjectiveComplete(Objective objective) {
        Zoom(0.5f);        
    }
    
    private void OnCharacterApplyDamage(Character character, int amount, AttackProperties attackProperties) {
        // Only hits that cause hit stun shake the camera, and only when the damaged character is
        // not player controlled.
        if (!attackProperties.CauseHitStun) {
            return;
        }
        
        if (!character.IsPlayerControlled) {
            float shakeDuration = 0.25f;
            float shakeMagnitude = 0.1f;
            
            if (attackProperties.IsCriticalHit) {
                shakeDuration *= 1.75f;
                shakeMagnitude *= 1.75f;
            }
            
            // A critical hit scales both duration and magnitude by 1.75.
            Shake(shakeDuration, shakeMagnitude);
        }
    }

    /// <summary>
    /// Sets the camera to follow the specified target.
    /// </summary>
    /// <param name="target">the target to follow</param>
    public void SetTarget(Transform target) {
        m_target = target;
    }

    void Update() {
        
    }
    
    void FixedUpdate() {
        // Shake runs on the fixed step but decrements by Time.deltaTime, which returns the fixed
        // delta inside FixedUpdate, so duration is in seconds.
        if (m_shakeDuration > 0f) {
            m_shakeDuration -= Time.deltaTime;
            
            // Once time runs out the offset and magnitude both reset, so the next Shake call of
            // any strength is accepted again.
            if (m_shakeDuration <= 0f) {
                m_shakeOffset = Vector3.zero;
                m_shakeMagnitude = 0f;
            }
            
            else {
                // A fresh random offset each step within plus or minus magnitude on x and y only;
                // z stays put so the camera does not push toward the target.
                m_shakeOffset = new Vector3(UnityEngine.Random.Range(-m_shakeMagnitude, m_shakeMagnitude), 
                                            UnityEngine.Random.Range(-m_shakeMagnitude, m_shakeMagnitude),
                                            0f);
            }
        }

        if (m_target) {
            Vector3 newPosition = m_target.position;
            // The offset scales with zoom, so a scale of 0.5 puts the camera at half the
            // configured distance.
            newPosition += m_currentZoomScale * m_targetOffset;

            // Lerping 15% of the remaining distance per fixed step eases the camera in; the shake
            // offset is added after the lerp so it never accumulates into the position.
            transform.position = Vector3.Lerp(transform.position, newPosition, LerpSpeed) + m_shakeOffset;
            
            // update the ray cast culler's culling point - in the center of the player
            m_cameraRaycastCuller.CullingPoint = m_target.transform.position + new Vector3(0f, 0.5f, 0f);
        }
        
        // Zooming runs until current equals desired exactly; at t of 1 or more the smoothstep
        // gives 1 or more, so with overshoot the current scale can pass the desired one.
        if (m_desiredZoomScale != m_currentZoomScale) {
            m_currentZoomTime += Time.deltaTime;
            
            // 6x^5-15x^4+10x^3
            float t = m_currentZoomTime / m_zoomDuration;
            // Smootherstep keeps both speed and acceleration at zero at the ends, e.g. t of 0.5
            // gives 0.5 and t of 0.25 gives about 0.104.
            t = t * t * t * (t * (6 * t - 15) + 10);;
            m_currentZoomScale = Mathf.Lerp(m_startZoomScale, m_desiredZoomScale, t);
        }
    }
    
    /// <summary>
    /// Jumps the camera to the current position without waiting for the LERP to finish this frame.
    /// </summary>
    public void JumpToPosition() {
        if (m_target == null) {
            return;
        }
        
        Vector3 newPosition = m_target.position;
        // The offset here is not scaled by zoom, unlike the follow in FixedUpdate.
        newPosition += m_targetOffset;
        
        transform.position = newPosition;
    }
    
    /// <summary>
    /// Shakes the camera for a specified duration, if the newly supplied magnitude is greater than what is currently shaking.
    /// </summary>
    /// <param name="duration">duration to shake</param>
    /// <param name="magnitude">shake range</param>
    public void Shake(float duration, float magnitude) {
        // An equal magnitude still restarts the shake, so repeated equal hits keep extending it.
        if (magnitude < m_shakeMagnitude) {
            return;
        }
        
        m_shakeDuration = duration;
        m_shakeMagnitude = magnitude;
    }
    
    /// <summary>
    /// Zooms the camera in or out of the character depending on the specified scale.
    /// </summary>
    /// <param name="scale">value closer to 1 will zoom in further, and 0 will zoom out</param>
    public void Zoom(float scale) {
        // Starting from the current scale lets a new zoom begin in the middle of an earlier one
        // without a jump.
        m_startZoomScale = m_currentZoomScale;
        m_desiredZoomScale = scale;
        m_currentZoomTime = 0f;
    }
    
    public bool CanSeeGameObject(GameObject gameObject) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, gameObject.GetComponentInChildren<Renderer>().bounds);
    }
}
