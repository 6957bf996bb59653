using UnityEngine;


/// <summary>
/// Drives an edge-of-screen marker toward the nearest enemy. When no enemy is left, it points at
/// the nearest spawn point that still has living characters.
/// </summary>
public class FollowClosestEnemy : MonoBehaviour {

    private const float PointerAlpha = 0.5f;

    private const bool HideIfOffscreen = true;

    private float m_heightOffset = 0.25f;

    private SpawnPoint[] m_spawnPoints;

    private Transform m_playerTransform;
    private Transform m_followedTransform;

    [SerializeField]
    private NGUIWorldSpaceObject m_worldSpaceObject;

    [SerializeField]
    private UITweener[] m_newTargetTweens;

    void Update()
    {
        //search for an enemy near the player character
        if (GameplayManager.Instance == null)
            return;

        //get the player character
        Character playerCharacter = GameplayManager.Instance.PlayerCharacter;
        if (playerCharacter == null)
            return;

        //set it up so the marker always moves in
        m_worldSpaceObject.SetTarget(null);

        //get the closest character, not including the player
        Character targetCharacter = playerCharacter.GetClosestEnemy(0f);

        //if the closest character exists, then set the marker to that
        if (targetCharacter != null)
        {
            m_worldSpaceObject.SetTarget(targetCharacter.transform);
            // With an enemy target, the marker is aimed half the enemy's height lower (the base
            // Update subtracts offset.y). The offset isn't reset when switching to a spawn point.
            m_worldSpaceObject.m_offset.y = targetCharacter.CharacterDefinition.Height / 2f;
        }

        if (targetCharacter == null)
        {
            //otherwise, find the closest spawn point
            SpawnPoint sp = GetClosestSpawnPoint();
            if (sp != null)
            {
               m_worldSpaceObject.SetTarget(sp.GroundPoint.transform);
            }
        }
    }

    void OnEnable()
    {
        // Spawn points are collected only on enable. Ones that are destroyed later show up as null
        // and are skipped.
        m_spawnPoints = GameObject.FindObjectsOfType<SpawnPoint>();
    }
    
    private SpawnPoint GetClosestSpawnPoint()
    {
        int spawnPointsLen = m_spawnPoints.Length;
        SpawnPoint closestSpawnPoint = null;

        Vector3 playerPosition = GameplayManager.Instance.PlayerCharacter.transform.position;
        float closestDistanceSquared = 99999.9f;

        //calculate the distance to each spawn point, skipping ones whose characters have all been killed,
        //and then use the closest spawn point
        for (int i = 0; i < spawnPointsLen; ++i)
        {
            SpawnPoint spawnPoint = m_spawnPoints[i];
            if (spawnPoint == null)
                continue;
            if (spawnPoint.AllCharactersKilled)
                continue;

            // Despite the name, this holds the plain distance rather than its square. The
            // comparison still works because both sides use the same measure.
            float distanceSquared = Vector3.Distance(playerPosition, spawnPoint.GroundPoint.transform.position);

            if (distanceSquared < closestDistanceSquared)
            {
                closestSpawnPoint = spawnPoint;
                closestDistanceSquared = distanceSquared;
            }
        }

        return closestSpawnPoint;
    }
}
