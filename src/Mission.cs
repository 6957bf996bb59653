/*
 * Groups one primary objective and a list of secondary objectives for a running mission. It
 * subscribes to each objective's completion and failure events, records primary completion and the
 * number of secondaries still open, then forwards every event to its own public delegates when a
 * listener is attached.
 */
using System.Collections.Generic;

public class Mission
{
    public PrimaryObjectiveCompleteHandler OnPrimaryObjectiveComplete;
    public SecondaryObjectiveCompleteHandler OnSecondaryObjectiveComplete;
    public PrimaryObjectiveFailHandler OnPrimaryObjectiveFail;
    public SecondaryObjectiveFailHandler OnSecondaryObjectiveFail;
    private Objective m_primaryObjective;
    private List<Objective> m_secondaryObjectives;
    private bool m_isPrimaryObjectiveComplete;
    /// <summary>
    /// Secondary objectives added but not yet completed; rises in AddSecondaryObjective and falls
    /// on each completion event.
    /// </summary>
    private int m_numSecondaryObjectivesToComplete;

    public Mission()
    {
        m_secondaryObjectives = new List<Objective>();
    }

    public Objective PrimaryObjective
    {
        get { return m_primaryObjective; }
    }

    public List<Objective> SecondaryObjectives
    {
        get { return m_secondaryObjectives; }
    }

    public bool IsPrimaryObjectiveComplete
    {
        get { return m_isPrimaryObjectiveComplete; }
    }

    public bool IsSecondaryObjectivesComplete
    {
        // True when no secondaries were added; with two added and one completed the count is 1, so
        // false. A repeated completion event from the same objective lowers the count again.
        get { return m_numSecondaryObjectivesToComplete <= 0; }
    }

    public void SetPrimaryObjective(Objective objective)
    {
        // Subscribes on every call, so setting a primary twice leaves both objectives wired while
        // only the last one is stored.
        objective.OnComplete += OnPrimaryObjectiveCompleteCallback;
        objective.OnFail += OnPrimaryObjectiveFailCallback;

        m_primaryObjective = objective;
    }

    public void AddSecondaryObjective(Objective objective)
    {
        // Both completion and failure are subscribed for secondary objectives.
        objective.OnComplete += OnSecondaryObjectiveCompleteCallback;
        objective.OnFail += OnSecondaryObjectiveFailCallback;

        m_secondaryObjectives.Add(objective);

        m_numSecondaryObjectivesToComplete++;
    }

    private void OnPrimaryObjectiveCompleteCallback(Objective objective)
    {
        // Failure events leave this flag and the secondary count unchanged; only completion events
        // change them.
        m_isPrimaryObjectiveComplete = true;

        if (OnPrimaryObjectiveComplete != null)
        {
            OnPrimaryObjectiveComplete(objective);
        }
    }

    private void OnSecondaryObjectiveCompleteCallback(Objective objective)
    {
        m_numSecondaryObjectivesToComplete--;

        if (OnSecondaryObjectiveComplete != null)
        {
            OnSecondaryObjectiveComplete(objective);
        }
    }

    private void OnPrimaryObjectiveFailCallback(Objective objective)
    {
        if (OnPrimaryObjectiveFail != null)
        {
            OnPrimaryObjectiveFail(objective);
        }
    }

    private void OnSecondaryObjectiveFailCallback(Objective objective)
    {
        if (OnSecondaryObjectiveFail != null)
        {
            OnSecondaryObjectiveFail(objective);
        }
    }

    #region Handlers

    public delegate void PrimaryObjectiveCompleteHandler(Objective objective);
    public delegate void SecondaryObjectiveCompleteHandler(Objective objective);
    public delegate void PrimaryObjectiveFailHandler(Objective objective);
    public delegate void SecondaryObjectiveFailHandler(Objective objective);

    #endregion
}
