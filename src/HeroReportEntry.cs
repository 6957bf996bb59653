/*
 * Fills a report row for a finished mission: setting Mission rebuilds the body text from a
 * localized template, along with a relative time label.
 */
using System;
using UnityEngine;

public class HeroReportEntry : MonoBehaviour {
    [SerializeField]
    private UILabel m_bodyLabel;

    [SerializeField]
    private UILabel m_timeAgoLabel;

    private AvailableMission m_mission;

    #region Properties
    public AvailableMission Mission {
        get { return m_mission; }
        set {
            m_mission = value;
            UpdateDisplay();
        }
    }
    #endregion

    #region Public
    /// <summary>
    /// Mission must be set first, as every line reads it. The %NAME, %MISSION_NAME and %EXPERIENCE
    /// placeholders are replaced in turn.
    /// </summary>
    public void UpdateDisplay () {
        string body = Mission.Result == MissionResult.Failed ? Localization.Get("HERO_REPORTS_MISSION_FAIL") : Localization.Get("HERO_REPORTS_MISSION_COMPLETE");
        string characterName = CharacterManager.GetCharacterName(Mission.AssignedCharacter);
        body = body.Replace("%NAME", characterName);
        body = body.Replace("%MISSION_NAME", Mission.PrimaryObjective.Name);
        body = body.Replace("%EXPERIENCE", Mission.ExperienceValue.ToString());
        Debug.Log(body);
        m_bodyLabel.text = body;

        // A negative time left means the auto-complete moment has passed, so negating it gives
        // elapsed seconds. For example, -7500 becomes 7500 s, or 2.08 hours, floored to 2 and
        // shown through HERO_REPORTS_HOURS_AGO. Anything under 3600 s, or a positive time left,
        // gives 0 and the "just now" text.
        double negativeTimeLeft = Mission.AutoCompleteTimeLeft * -1d;
        int hoursAgo = (int)System.Math.Floor(new TimeSpan(0, 0, 0, (int)negativeTimeLeft, 0).TotalHours);
        if(hoursAgo > 0) {
            string text = Localization.Get("HERO_REPORTS_HOURS_AGO");
            text = text.Replace("%HOURS", hoursAgo.ToString());
            m_timeAgoLabel.text = text;
        }
        else {
            m_timeAgoLabel.text = Localization.Get("HERO_REPORTS_JUST_NOW"); 
        }

    }
    #endregion

    #region MonoBehaviour
    void Start () {
    }

    void Update () {
    }
    #endregion
}
