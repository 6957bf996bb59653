/*
 * A prompt with two outcomes. Download waits briefly, runs the optional OnComplete callback, then
 * hides the panel. Ignore, or Escape at any time, quits the application.
 */
using UnityEngine;
using System;
using System.Collections;

public class ObbDownloadPanel : MonoBehaviour
{
    [SerializeField]
    UIButton m_downloadButton = null;
    [SerializeField]
    UIButton m_ignoreButton = null;

    Action m_onComplete = null;
    public Action OnComplete
    {
        get
        {
            return m_onComplete;
        }
        set
        {
            m_onComplete = value;
        }
    }

    void Awake()
    {
        EventDelegate.Add(m_downloadButton.onClick, OnDownloadButtonPressed);
        EventDelegate.Add(m_ignoreButton.onClick, OnIgnoreButtonPressed);
    }

    /// <summary>
    /// The callback runs while the panel is still active, and the panel is hidden only afterwards.
    /// </summary>
    public IEnumerator DownloadObbs()
    {
        // Adding a delay here to regulate the splash flow
        yield return new WaitForSeconds(0.25f);

        if (m_onComplete != null)
        {
            m_onComplete();
        }

        gameObject.SetActive(false);
    }

    void OnDownloadButtonPressed()
    {
        // Both buttons are disabled so that no second press can start another coroutine or quit
        // during the wait.
        m_downloadButton.isEnabled = false;
        m_ignoreButton.isEnabled = false;
        StartCoroutine("DownloadObbs");
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnIgnoreButtonPressed()
    {
        gameObject.SetActive(false);
        Application.Quit();
    }
}
