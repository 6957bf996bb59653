/*
 * Zooms the CharacterCamera to a set scale while a Player-tagged collider is inside this trigger,
 * and can zoom back to 1 when the player leaves or when this component is disabled. Enter applies
 * the zoom. Stay reapplies it each physics step whenever the camera's desired scale has drifted,
 * until the primary objective completes. That objective flag comes from a static MissionManager
 * event, which OnEnable subscribes to and OnDisable removes. The first Update moves the object to
 * the Trigger layer.
 */
using UnityEngine;

[RequireComponent( typeof( Collider ) )]
public class CameraZoomTrigger : MonoBehaviour {

    [SerializeField]
    private float m_zoomScale = 1.0f;

    [SerializeField]
    private bool m_resetZoomOnExit = true;

    [SerializeField]
    private bool m_resetZoomOnDestroy = false;

    // Cached values
    private CharacterCamera m_characterCamera;
    private bool m_playerInTrigger = false;
    private bool m_isObjectiveComplete = false;

    private bool m_initialized = false;

    void Awake() {
        // Puts the required collider into trigger mode so the OnTrigger callbacks fire instead of
        // solid collisions.
        collider.isTrigger = true;

        // Find camera
        var cameras = Camera.allCameras;
        // Takes the first camera that carries a CharacterCamera and ignores any later ones.
        for ( int i = 0, count = cameras.Length; i < count; ++i ) {
            var cc = cameras[i].GetComponent<CharacterCamera>();
            if ( cc != null ) {
                m_characterCamera = cc;
                break;
            }
        }
    }
    
    void OnTriggerEnter( Collider collider ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }
        m_characterCamera.Zoom( m_zoomScale );
        m_playerInTrigger = true;
    }

    void OnTriggerStay( Collider collider ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }
        m_playerInTrigger = true;
        // Calls Zoom only when the scale differs, so a steady stay does not restart the zoom each
        // step.
        if ( m_characterCamera.DesiredZoomScale != m_zoomScale && !m_isObjectiveComplete ) {
            m_characterCamera.Zoom( m_zoomScale );
        }
    }

    void OnTriggerExit( Collider collider ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }
        Debug.Log( "OnTriggerExit" );
        if ( m_resetZoomOnExit ) {
            m_characterCamera.Zoom( 1f );
        }
        m_playerInTrigger = false;

    }
	
    void OnEnable() {
        MissionManager.OnPrimaryObjectiveComplete += OnPrimaryObjectiveComplete;

    }
    void OnDisable() {
        MissionManager.OnPrimaryObjectiveComplete -= OnPrimaryObjectiveComplete;
        // Resets only if the player was inside when disabled and the objective has not completed.
        if ( m_resetZoomOnExit && m_playerInTrigger && !m_isObjectiveComplete ) {
            m_characterCamera.Zoom( 1f );
        }

    }

    void Update() {
        if ( !m_initialized ) {
            Initialize();
        }
    }

    void Initialize() {
        gameObject.layer = LayerMask.NameToLayer( "Trigger" );
        m_initialized = true;
    }

    void OnPrimaryObjectiveComplete( Objective objective ) {
        m_isObjectiveComplete = true;
    }

}
