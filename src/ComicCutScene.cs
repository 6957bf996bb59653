/*
 * Plays a comic-style cutscene one panel at a time. On Start, each panel gathers its animations
 * and stops them, and then the first panel is shown. Each page change stops every animation and
 * plays a sound. It then starts the current panel's animations and shows that panel's objects.
 * Objects of later panels are hidden, while earlier panels stay on screen. Update counts down the
 * current panel's time and moves to the next page when the time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComicCutScene : MonoBehaviour
{
    [System.Serializable]
    public struct Panel
    {
        public UIPanel m_panel;
        /// <summary>
        /// Built by Initialize, so Initialize must run before playAllAnimations or
        /// stopAllAnimations.
        /// </summary>
        private List<Animation> m_animations;
        public GameObject[] m_displayingObjects;

        [SerializeField]
        private Animation[] m_otherAnimations;
        public void Initialize()
        {
            m_animations = new List<Animation>();

            Animation[] animations = m_panel.gameObject.GetComponentsInChildren<Animation>();

            for (int i = 0; i < animations.Length; i++)
            {
                m_animations.Add(animations[i]);
            }

            if (m_otherAnimations!=null && m_otherAnimations.Length > 0)
            {
                for (int i = 0; i < m_otherAnimations.Length; i++)
                {
                    m_animations.Add(m_otherAnimations[i]);
                }
            }

            stopAllAnimations();
        }

        public void playAllAnimations()
        {
            for (int i = 0; i < m_animations.Count; i++)
            {
                m_animations[i].Play();
            }
        }
        public void stopAllAnimations()
        {
            for (int i = 0; i < m_animations.Count; i++)
            {
                m_animations[i].Stop();
            }
        }

        public void enableDisplayingObjects(bool enable)
        {
            for(int i=0;i<m_displayingObjects.Length;i++)
            {
                m_displayingObjects[i].SetActive(enable);
            }
        }

    }

    private int m_currentPanel = 0;
    [SerializeField]
    private float[] m_timerPerPanels;
    private float m_currentTimer = 0;

    [SerializeField]
    private Panel[] m_panels;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < m_panels.Length; i++)
        {
            // Called on the array element itself, so the struct is changed in place. Calling it on
            // a copy would leave the stored panel's animation list unset.
            m_panels[i].Initialize();
        }

        UpdatePage();
    }

    // Update is called once per frame
    void Update()
    {
      //Time Based Logic
        if (m_currentTimer != 0)
        {
            // The countdown only runs while the timer is nonzero, so a panel given 0 seconds never
            // advances by itself.
            m_currentTimer -= Time.deltaTime;
            if (m_currentTimer <= 0)
            {
                m_currentTimer = 0;
                NextPage();
            }
        }
    }

    private void UpdatePage()
    {
        StopAllAnimations();
        SfxLibrary.Instance.OnCutsceneNextPage();
        for (int i = 0; i < m_panels.Length; i++)
        {
            //If this is our current panel, activate it
            if (i == m_currentPanel)
            {
                m_panels[i].playAllAnimations();
                m_panels[i].enableDisplayingObjects(true);
            }
            //If it's past our current panel, deactivate it
            else if(i>m_currentPanel)
            {
                m_panels[i].enableDisplayingObjects(false);  
            }
        }

        // Indexed by panel number, so m_timerPerPanels needs one entry for each panel.
        m_currentTimer = m_timerPerPanels[m_currentPanel];
    }

    private void StopAllAnimations()
    {
        for (int i = 0; i < m_panels.Length; i++)
        {
            m_panels[i].stopAllAnimations();
        }
    }

    private void NextPage()
    {
        m_currentPanel++;
        if (m_currentPanel >= m_panels.Length)
        {
            // Past the last panel, nothing is redrawn and the timer stays 0. The final panel stays
            // shown with its animations still running.
            return;
        }
        else
        {
            UpdatePage();
        }
    }
}
