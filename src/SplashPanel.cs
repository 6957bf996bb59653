/*
 * The boot loading screen. It waits one frame and then until Unity's Caching is ready, then loads
 * the UI scene asynchronously through LoadManager and shows the load progress on the progress bar.
 * When loading completes, it keeps itself on screen for at least m_minLoadTime seconds before
 * asking TransitionPanel to transition and deactivate m_root.
 */
using UnityEngine;
using System.Collections;

public class SplashPanel : MonoBehaviour
{
    public const string AssetsBaseURL = "https://s3.amazonaws.com/herocommand/";
    public const string AssetsConfigFile = "herocommand.txt";

    public GameObject m_root;

    public UIProgressBar m_progressBar;
    public ObbDownloadPanel m_ObbDownloadPanel;

    /// <summary>
    /// The minimum time counts from this timestamp, taken after the first frame, not from Start.
    /// </summary>
    float m_loadStartTime;
    public float m_minLoadTime = 3.0f;
    
    void Start()
    {
        Debug.Log("SplashPanel.Start()");
        StartCoroutine(LoadStart());
    }

    IEnumerator LoadStart()
    {
        Debug.Log("SplashPanel.LoadStart()");
        yield return null; //Wait a frame to prevent a singleton not found error

        m_loadStartTime = Time.realtimeSinceStartup;
        while (!Caching.ready)
        {
            yield return null;
        }

        // Subscribed just before the load starts and removed in the handler, so completion is
        // handled only once.
        LoadManager.OnLoadCompleted += OnLoadCompleted;
        Debug.Log("Can load: " + Application.CanStreamedLevelBeLoaded(GetUiSceneName()));
        LoadManager.Instance.LoadLevelAsync(GetUiSceneName());
    }

    string GetUiSceneName()
    {
        return "UISceneLite";
    }

    void OnEnable()
    {
        // Progress updates are received only while the panel is enabled.
        LoadManager.OnLoadUpdated += OnLoadUpdated;
    }

    void OnDisable()
    {
        LoadManager.OnLoadUpdated -= OnLoadUpdated;
    }

    void OnLoadUpdated(float progress)
    {
        m_progressBar.value = progress;
    }

    void OnLoadCompleted(float progress)
    {
        m_progressBar.value = progress;
        LoadManager.OnLoadCompleted -= OnLoadCompleted;

        float loadTime = Time.realtimeSinceStartup - m_loadStartTime;
        // With m_minLoadTime 3.0, a 1.2-second load schedules Exit in 1.8 seconds, while a
        // 4-second load exits at once.
        if (loadTime >= m_minLoadTime)
        {
            Exit();
        }
        else
        {
            Invoke("Exit", m_minLoadTime - loadTime);
        }
    }

    void Exit()
    {
        TransitionPanel.Instance.Enter(delegate { m_root.SetActive(false); }, null, 0.0f);
    }
}
