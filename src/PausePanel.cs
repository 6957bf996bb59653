/*
 * A pause overlay. Everyplay recording is paused while the panel is enabled and resumed when it is
 * disabled. Both Resume and Quit notify the OnClose subscriber before switching panels, with
 * resumeGameplay true for Resume and false for Quit. Quit also tears down the mission level,
 * returns to the mission map and ends any recording or face-cam session.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public UIButton m_resumeButton;
    public UIButton m_quitButton;

	/// <summary>
	/// resumeGameplay defaults to true, so OnClose(this) means the game resumes.
	/// </summary>
	public delegate void CloseHandler( PausePanel pausePanel, bool resumeGameplay = true );
    public CloseHandler OnClose;

    void Awake()
    {
        // Set replaces any delegates already on the button, whereas Add would append to them.
        EventDelegate.Set(m_resumeButton.onClick, OnResumeButtonPressed);
        EventDelegate.Set(m_quitButton.onClick, OnQuitButtonPressed);
    }

    void OnEnable()
    {
        if (Everyplay.IsRecording()) { Everyplay.PauseRecording(); }

    }

    void OnDisable()
    {
        // Resumes only a recording that is paused, so a stopped or never-started recording is left
        // alone.
        if (Everyplay.IsPaused()) { Everyplay.ResumeRecording(); }
    }

    void OnResumeButtonPressed()
    {
		if( OnClose != null )
		{
			OnClose( this );
		}
        PanelManager.Instance.SwitchPanel(gameObject, "GameplayPanel");
        SfxLibrary.Instance.OnUiConfirm();
    }

    void OnQuitButtonPressed()
    {
		if( OnClose != null )
		{
			OnClose( this, false );
		}

        // The same teardown order as a finished mission: pools are cleared and an empty scene is
        // loaded before assets are unloaded and memory is collected.
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        PanelManager.Instance.SwitchPanel(gameObject, "MissionMapPanel");
        SfxLibrary.Instance.PlayTitleMusic();
        SfxLibrary.Instance.CleanupEndMission();
        SfxLibrary.Instance.OnUiBack();

        // if currently recording, stop and clear it
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }

        // if face-cam is still running, stop it
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resumes play; it never quits.
            OnResumeButtonPressed();
        }
    }
}
