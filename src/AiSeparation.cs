/*
 * Keeps awake minions of the same team from piling up. Spawned minions that have an AiController
 * join a shared list through GameplayManager's spawn event and leave it on death. Each LateUpdate,
 * every awake listed controller is pushed horizontally away from awake same-team neighbours closer
 * than SeparationDistance. The push moves its transform directly and is passed on through
 * AiController.OnSeparation.
 */
using System.Collections.Generic;
using UnityEngine;

public class AiSeparation : MonoBehaviour
{
    private const float SeparationDistance = 1.25f;
    private const float SeparationMagnitude = 14.0f;

    private List<AiController> m_aiControllers;

    private void Awake()
    {
        m_aiControllers = new List<AiController>();
    }
    
	private void Start ()
    {
	
	}

    private void OnEnable()
    {
        GameplayManager.Instance.OnMinionSpawn += OnMinionSpawn;
    }

    private void OnDisable()
    {
        GameplayManager.Instance.OnMinionSpawn -= OnMinionSpawn;
    }

    private void OnMinionSpawn(Character minion)
    {
        // Death is subscribed before the AiController check, so characters without one also reach
        // OnCharacterDeath, which then returns early.
        minion.OnCharacterDeath += OnCharacterDeath;

        AiController aiController = minion.GetComponent<AiController>();
        if (aiController == null)
        {
            return;
        }

        m_aiControllers.Add(aiController);
    }

    private void OnCharacterDeath(Character minion)
    {
        AiController aiController = minion.GetComponent<AiController>();
        if (aiController == null)
        {
            return;
        }

        m_aiControllers.Remove(aiController);
    }

    /// <summary>
    /// Controllers move one after another, so later ones are measured against neighbours already
    /// shifted this frame.
    /// </summary>
    private void LateUpdate()
    {
        int aiControllersCount = m_aiControllers.Count;
        for (int i = 0; i < aiControllersCount; ++i)
        {
            AiController aiController = m_aiControllers[i];

            if (!aiController.Character.IsAwake)
            {
                continue;
            }

            Vector3 currentSeparation = CalculateSeparation(aiController);
            aiController.transform.position += currentSeparation * Time.deltaTime;
            aiController.OnSeparation(currentSeparation * Time.deltaTime);
        }
    }

    public Vector3 CalculateSeparation(AiController aiController)
    {
        Vector3 separationVector = Vector3.zero;

        Vector3 position = aiController.transform.position;
        int aiControllersCount = m_aiControllers.Count;
        for (int i = 0; i < aiControllersCount; ++i)
        {
            AiController otherAiController = m_aiControllers[i];

			if (aiController.Character.TeamId != otherAiController.Character.TeamId || !otherAiController.Character.IsAwake) {
                continue;
            }

            Vector3 direction = otherAiController.transform.position - position;
            direction.y = 0.0f;

			float distance = direction.magnitude;
            // Skips the controller itself and any other at exactly the same spot, since a zero
            // vector gives no direction.
            if (distance == 0.0f)
            {
                continue;
            }

            if (distance < SeparationDistance)
            {
				// Force rises linearly as a neighbour closes in: at 0.5 units, 1 - 0.5/1.25 = 0.6,
				// giving 8.4 units per second away from it.
				float separationForce = Mathf.Lerp(0.0f, SeparationMagnitude, 1.0f - distance / SeparationDistance);
                separationVector += new Vector3(-direction.x, 0.0f, -direction.z).normalized * separationForce;
            }
        }

        return separationVector;
    }
}
