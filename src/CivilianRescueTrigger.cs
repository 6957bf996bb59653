/*
 * When its GameTrigger fires, announces the rescue on a static event, switches the civilian into
 * RescueVanishState and destroys the trigger's GameObject.
 */
using UnityEngine;

public class CivilianRescueTrigger : GameTrigger
{
    public Character m_civilianToSave;

    public delegate void CivilianRescueTriggerHandler(CivilianRescueTrigger civilianRescueTrigger);
    public static event CivilianRescueTriggerHandler OnCivilianRescueTrigger;

    public Character CivilianToSave
    {
        get
        {
            return m_civilianToSave;
        }
        set
        {
            m_civilianToSave = value;
        }
    }
    
    protected override void OnTrigger(Collider collider)
    {
        base.OnTrigger(collider);
        if (OnCivilianRescueTrigger != null)
        {
            OnCivilianRescueTrigger(this);
        }
        
        // m_civilianToSave must be set, in the inspector or through CivilianToSave, before the
        // trigger fires.
        m_civilianToSave.State = new CharacterStates.RescueVanishState(m_civilianToSave);
        
        Destroy(this.gameObject);
    }
}
