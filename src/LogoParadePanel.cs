/*
 * Plays a sequence of logos. Each logo runs its enter tweens, holds for m_timePerLogo seconds
 * after the longest one finishes, then runs its exit tweens, and the end of the longest exit tween
 * moves on to the next sprite name. After the last name the static OnComplete callback runs once
 * and is cleared. A mouse click or the iCade SPACE button skips straight to the next logo without
 * the exit animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LogoParadePanel : MonoBehaviour {


    #region Private
    [SerializeField] private UISprite m_logoSprite;
    [SerializeField] private List<UITweener> m_enterTweens;
    [SerializeField] private List<UITweener> m_exitTweens;
    [SerializeField] private List<string> m_logoSpriteNames;
    [SerializeField] private float m_timePerLogo = 1.5f;
    private UITweener m_longestEnterTween;
    private UITweener m_longestExitTween;
    private int m_logoIndex = 0;
    /// <summary>
    /// Static, so the callback is shared by every instance and can be set before the panel exists.
    /// </summary>
    private static Action m_onComplete;
    #endregion

    #region Properties
    public static Action OnComplete {
        set { m_onComplete = value; }
    }
    #endregion

    #region MonoBehaviour
    void Awake() {
        // Only the tween that ends last gets the finish callback, so each step fires once per
        // group. Both lists need at least one entry, since GetLongestTween reads element 0.
        m_longestEnterTween = GetLongestTween(m_enterTweens);
        m_longestEnterTween.SetOnFinished(OnEnterTweenComplete);

        m_longestExitTween = GetLongestTween(m_exitTweens);
        m_longestExitTween.SetOnFinished(OnExitTweenComplete);
    }

    void Start() {

    }

    void OnEnable() {
        for (int i = 0, iMax = m_enterTweens.Count; i < iMax; i++) {
            // Samples each enter tween at its start so the first rendered frame shows the starting
            // state.
            m_enterTweens[i].Sample(0, false);
        }

        SetLogoIndex(0);

        F84iCadeManager.buttonUp += HandleICadeButtonUp;
    }

    private void SetLogoIndex(int index) {
        m_logoIndex = index;
        m_logoSprite.spriteName = m_logoSpriteNames[m_logoIndex];
        m_logoSprite.MakePixelPerfect();
        PlayTweens(true);

    }

    void OnDisable() {
        // Drops a pending hold timer so it cannot fire while the panel is inactive.
        CancelInvoke("AdvanceLogo");

        F84iCadeManager.buttonUp -= HandleICadeButtonUp;
    }

    private void HandleICadeButtonUp (F84iCadeManager.iCadeState buttonValue)
    {
        if (buttonValue == F84iCadeManager.iCadeState.SPACE) {
            // The pending timer is cancelled so it does not later play the exit tweens over the
            // next logo.
            CancelInvoke("AdvanceLogo");
            OnExitTweenComplete();
        }
    }

    private void AdvanceLogo() {
        PlayTweens(false);
    }

    private void OnEnterTweenComplete() {
        Invoke("AdvanceLogo", m_timePerLogo);
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            CancelInvoke("AdvanceLogo");
            OnExitTweenComplete();
        }
    }

    private void OnExitTweenComplete() {
        m_logoIndex++;
        // With three names, index 2 becomes 3, which is past the end, so the callback runs.
        // Clearing it means further skips past the end do nothing.
        if (m_logoIndex >= m_logoSpriteNames.Count) {
            // end
            if (m_onComplete != null) {
                m_onComplete();
                m_onComplete = null;
            }
        } else {
            SetLogoIndex(m_logoIndex);
        }
    }
    #endregion

    #region Helpers
    private UITweener GetLongestTween(List<UITweener> tweens) {
        UITweener longestTween = tweens[0];
        for (int i = 1, iMax = tweens.Count; i < iMax; i++) {
            UITweener tween = tweens[i];
            if ((tween.duration + tween.delay) > (longestTween.duration + longestTween.delay)) {
                longestTween = tween;
            }
        }

        return longestTween;
    }

    private void PlayTweens(bool enter) {
        int count = m_enterTweens.Count;
        for (int i = 0; i < count; i++) {
            UITweener tween = m_enterTweens[i];
            if (enter) {
                tween.ResetToBeginning();
                tween.Play();
            }
            // Disabling a UITweener stops it updating, so only the group being played advances.
            tween.enabled = enter;
        }

        count = m_exitTweens.Count;
        for (int i = 0; i < count; i++) {
            UITweener tween = m_exitTweens[i];
            if (!enter) {
                tween.ResetToBeginning();
                tween.Play();
            }
            tween.enabled = !enter;
        }
    }
    #endregion
}
