/*
 * One row of the objectives list. It shows an Objective's progress text and colors the label
 * white, complete or failed according to the result. Assigning Objective subscribes to the
 * objective's complete, fail and progress events and redraws. Later events update the label's
 * color or text.
 */
using UnityEngine;

public class GameplayObjectiveEntry : MonoBehaviour
{
    [SerializeField]
    private UILabel m_objectiveNameLabel;

    [SerializeField]
    private Color m_objectiveCompleteColor;

    [SerializeField]
    private Color m_objectiveFailColor;

    private Objective m_objective;
    public Objective Objective {
        get {
            return m_objective;
        }

        // Needs a non-null objective, because its events are subscribed immediately.
        set {
            m_objective = value;
            m_objective.OnComplete += OnObjectiveComplete;
            m_objective.OnFail += OnObjectiveFail;
            m_objective.OnProgressUpdate += OnObjectiveProgressUpdate;
            UpdateDisplay();
        }
    }

    private void OnObjectiveComplete(Objective objective) {
        m_objectiveNameLabel.color = m_objectiveCompleteColor;
    }

    private void OnObjectiveFail(Objective objective) {
        m_objectiveNameLabel.color = m_objectiveFailColor;
    }

    private void OnObjectiveProgressUpdate(Objective objective) {
        UpdateDisplay();
    }

    /// <summary>
    /// Redraws on re-enable so progress made while hidden is shown; skipped before an objective has
    /// been assigned.
    /// </summary>
    private void OnEnable() {
        if (m_objective != null) {
            UpdateDisplay();
        }
    }

    private void UpdateDisplay() {
        string displayText = string.Empty;
        // Secondary objectives are wrapped in the localized MISSION_RECAP_SECONDARY_OBJECTIVE
        // text, with %OBJECTIVE replaced by the progress description.
        if (Objective.IsPrimaryObjective) {
            displayText = m_objective.ProgressDescription;
        }
        else {
            displayText = Localization.Get("MISSION_RECAP_SECONDARY_OBJECTIVE").Replace("%OBJECTIVE", m_objective.ProgressDescription);
        }

        m_objectiveNameLabel.text = displayText;

        // A result other than these three leaves the label color as it was.
        switch (m_objective.ObjectiveResult) {
        case ObjectiveResult.Complete:
            m_objectiveNameLabel.color = m_objectiveCompleteColor;
            break;
        case ObjectiveResult.Incomplete:
            m_objectiveNameLabel.color = Color.white;
            break;
        case ObjectiveResult.Failed:
            m_objectiveNameLabel.color = m_objectiveFailColor;
            break;
        }
    }
}
