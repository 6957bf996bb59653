using UnityEngine;

/// <summary>
/// Pauses gameplay for the cutscene and resumes it, with the gameplay panel the cutscene removed,
/// from the completion callback. No in-transition: its hold waits on scaled time, which the pause stops.
/// </summary>
public class CutsceneTrigger : GameTrigger {
    [SerializeField]
    private string m_cutsceneFilePath;

    protected override void OnTrigger( Collider collider ) {
        base.OnTrigger( collider );
        GameplayManager.Instance.PauseGameplay();
        CutscenePanel.PlayCutscene( m_cutsceneFilePath, null, () => {
            GameplayManager.Instance.ResumeGameplay();
            PanelManager.Instance.AddPanel( "GameplayPanel" );
        }, false, true );
    }

}
