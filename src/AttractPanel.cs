/*
 * Plays an attract video while the panel is active and waits for a tap or any F84iCadeManager
 * button to skip it. Skipping pauses and rewinds the video and switches to LogoParadePanel. It
 * also sets that panel's completion callback to run a transition into InitialHeroSelectPanel.
 * Enabling stops the music and listens for transition exits; disabling stops listening, rewinds
 * the video and starts the title music.
 */
using UnityEngine;
using System.Collections;
using K2Video;

public class AttractPanel : MonoBehaviour 
{
	private bool m_init;
	
	public GameObject m_videoGameObject;
	
	public VideoTexture m_videoTexture;
	
	public AudioMgr audioManager;
	
	private bool isWaitingForInput = true;
	
    private void Start()
    {
		F84iCadeManager.InitializeICade();
		F84iCadeManager.SetIsActive(true);
    }

	private void OnEnable()
	{
		Debug.Log("AttractPanel.OnEnable()");
		
		audioManager.StopMusic();
		
	    TransitionPanel.OnTransitionExited += OnTransitionExited;
		// && binds tighter than ||, so this reads as (m_init && no transition running) || in the
		// editor. On the first enable outside the editor, playback therefore waits for
		// TransitionPanel.OnTransitionExited instead.
		if(m_init && TransitionPanel.Instance.State == TransitionPanel.TransitionState.None || Application.isEditor)
		{
			OnTransitionExited();
		}
		
		m_init = true;
		
		m_videoTexture.isDebug = true;
		m_videoTexture.IsPaused = false;
		
		m_videoTexture.returnToBeginning();
		
		m_videoGameObject.SetActive(true);
		
		// This subscription is removed both in OnDisable and in OnCutsceneComplete. Removing an
		// absent handler from a C# event has no effect.
		F84iCadeManager.buttonDown += HandleICadeButtonDown;
		
		isWaitingForInput = true;
	}
	
	private void OnDisable()
	{
		Debug.Log("AttractPanel.OnDisable()");
		
	    TransitionPanel.OnTransitionExited -= OnTransitionExited;

		m_videoGameObject.SetActive(false);
		
		F84iCadeManager.buttonDown -= HandleICadeButtonDown;
		
		m_videoTexture.IsPaused = true;
		m_videoTexture.returnToBeginning();
		
		SfxLibrary.Instance.PlayTitleMusic();
	}
	
	private void OnTransitionExited()
	{
		StartCoroutine(PlayMovie("AttractReel.mp4", 27.75f));
	}
	
    private IEnumerator PlayMovie(string fileName, float fileLength)
    {
		yield return null;
    }

	private void HandleICadeButtonDown(F84iCadeManager.iCadeState buttonValue)
	{
		Debug.Log("AttractPanel.HandleICadeButtonDown() - Skip");
		
		OnCutsceneComplete();
	}

	private void Update()
	{
		if(isWaitingForInput && Input.GetMouseButtonDown(0))
		{
			Debug.Log("AttractPanel.Update() - Skip");
			
			OnCutsceneComplete();
		}
	}

	public void OnCutsceneComplete()
	{
		Debug.Log("AttractPanel.OnCutsceneComplete()");
		
		m_videoGameObject.SetActive(false);
		
		F84iCadeManager.buttonDown -= HandleICadeButtonDown;
		
		m_videoTexture.IsPaused = true;
		m_videoTexture.returnToBeginning();
		
		// Stops mouse clicks from skipping again until the next OnEnable sets the flag back to
		// true.
		isWaitingForInput = false;
		
		PanelManager.Instance.SwitchPanel(this.gameObject, "LogoParadePanel");
		// Runs when LogoParadePanel reports completion. It enters a transition with no delay, and
		// the transition's callback moves from LogoParadePanel to InitialHeroSelectPanel.
		LogoParadePanel.OnComplete = delegate ()
		{
			TransitionPanel.Instance.Enter(delegate()
			{
				PanelManager.Instance.SwitchPanel("LogoParadePanel", "InitialHeroSelectPanel");
			}, null, 0f);
		};
	}
}
