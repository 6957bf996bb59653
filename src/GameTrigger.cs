/*
 * A base trigger that reacts only to Player-tagged colliders. It fires OnTrigger on enter, on each
 * stay step or on exit, according to the serialized TriggerType, then deactivates its GameObject
 * if m_deactivateOnTrigger is set. The default OnTrigger sends the configured method name to the
 * configured script, and subclasses override it with their own action.
 */
using UnityEngine;

[RequireComponent( typeof( Collider ) )]
public class GameTrigger : MonoBehaviour {

    protected enum TriggerType {
        Enter,
        Stay,
        Exit
    }

    [SerializeField]
    protected TriggerType m_type = TriggerType.Enter;
    [SerializeField]
    private MonoBehaviour m_scriptToNotify;
    [SerializeField]
    private string m_methodToInvoke = string.Empty;
    [SerializeField]
    protected bool m_deactivateOnTrigger = true;

    protected virtual void Start() {}

    protected void OnTriggerEnter( Collider collider ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }

        if ( m_type == TriggerType.Enter ) {
            OnTrigger( collider );

            if ( m_deactivateOnTrigger ) {
                // An inactive object gets no further trigger callbacks, so with this set even a
                // Stay trigger fires once.
                gameObject.SetActive( false );
            }
        }
    }

    protected void OnTriggerStay( Collider collider  ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }

        if ( m_type == TriggerType.Stay ) {
            OnTrigger( collider );

            if ( m_deactivateOnTrigger ) {
                gameObject.SetActive( false );
            }
        }
    }

    protected void OnTriggerExit( Collider collider ) {
        if ( !collider.CompareTag( "Player" ) ) {
            return;
        }

        if ( m_type == TriggerType.Exit ) {
            OnTrigger( collider );

            if ( m_deactivateOnTrigger ) {
                gameObject.SetActive( false );
            }
        }
    }

    protected virtual void OnTrigger( Collider collider ) {
        if ( m_scriptToNotify != null ) {
            // Skipped when no script is assigned; the method is looked up by name on that script's
            // GameObject.
            m_scriptToNotify.SendMessage( m_methodToInvoke );
        }
    }
}
