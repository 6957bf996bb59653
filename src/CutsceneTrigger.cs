using UnityEngine;

/// <summary>
/// Pauses gameplay for the cutscene and resumes it from the completion callback.
/// </summary>
public class CutsceneTrigger : GameTrigger {
    [SerializeField]
    private string m_cutsceneFilePath;

    protected override void OnTrigger( Collider collider ) {
        base.OnTrigger( collider );
        GameplayManager.Instance.PauseGameplay();
        CutscenePanel.PlayCutscene( m_cutsceneFilePath, null, () => {
            GameplayManager.Instance.ResumeGameplay();
        }, true, true );
    }

}
