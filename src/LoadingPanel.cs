/*
 * Mirrors loading progress on a bar, starting at zero when enabled and following the load
 * manager's start, update and completion events until disabled.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour 
{
    [SerializeField] private UIProgressBar m_progressBar;

	void OnEnable() 
    {
        // The reset comes first so a value left from the previous load is not shown before the
        // first event arrives.
        UpdateProgressBar(0);

        LoadManager.OnLoadStarted += UpdateProgressBar;
        LoadManager.OnLoadUpdated += UpdateProgressBar;
        LoadManager.OnLoadCompleted += UpdateProgressBar;
    }

	void OnDisable() 
    {
        LoadManager.OnLoadStarted -= UpdateProgressBar;
        LoadManager.OnLoadUpdated -= UpdateProgressBar;
        LoadManager.OnLoadCompleted -= UpdateProgressBar;
    }

    void UpdateProgressBar(float progress)
    {
        m_progressBar.value = progress;
    }
}
