/*
 * Rebuilds the objectives grid when gameplay becomes ready. It destroys the existing entries, then
 * adds the current mission's primary objective followed by each secondary one, each as a
 * GameplayObjectiveEntry under the grid.
 */
using UnityEngine;

public class GameplayObjectivesContainer : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_grid;

    [SerializeField]
    private GameObject m_gameplayObjectiveEntryPrefab;

    private void OnEnable() {
        GameplayManager.GameplayManagerReadyEvent += OnGameplayReady;
        m_grid.Reposition();
    }

    private void OnDisable() {
        GameplayManager.GameplayManagerReadyEvent -= OnGameplayReady;
    }

    private void OnGameplayReady(GameplayManager gameplayManager) {
        Debug.Log("OnGameplayReady");
        // Each child is unparented before Destroy because Destroy takes effect later; without
        // that, childCount would not drop and the loop would never end.
        while (m_grid.transform.childCount > 0) {
            Transform child = m_grid.transform.GetChild(0);
            child.transform.parent = null;
            Destroy(child.gameObject);
        }
        m_grid.Reposition();

        MissionManager missionManager = MissionManager.Instance;

        AddObjective(missionManager.Mission.PrimaryObjective);

        int count = missionManager.Mission.SecondaryObjectives.Count;
        for (int i = 0; i < count; i++) {
            Objective secondaryObjective = missionManager.Mission.SecondaryObjectives[i];
            AddObjective(secondaryObjective);
        }

        m_grid.Reposition();
    }

    /// <summary>
    /// Creates the entry prefab under the grid, hands it the objective and registers it with the
    /// grid; repositioning is left to the caller.
    /// </summary>
    public void AddObjective(Objective objective) {
        GameObject gameplayObjectiveEntryObj = NGUITools.AddChild(m_grid.gameObject, m_gameplayObjectiveEntryPrefab);
        GameplayObjectiveEntry gameplayObjectiveEntry = gameplayObjectiveEntryObj.GetComponent<GameplayObjectiveEntry>();
        gameplayObjectiveEntry.Objective = objective;
        m_grid.AddChild(gameplayObjectiveEntryObj.transform);
    }
}
