/*
 * Tracks collection of the mission collectibles under this object and points the HUD at the
 * nearest one. Awake registers each child Collectible flagged as a mission collectible. It sets
 * the required count to that number, scaled by collectionPercent and rounded down. Each collection
 * removes the item, lowers the remaining count, completes the objective at zero and reports
 * progress and a static event. While this is the primary objective, Update regularly finds the
 * remaining item nearest the player. When that item changes, it resets the old item's markers and
 * announces the new one.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Hero Command/Maps/Objectives/Collect")]
public class Collect : Objective
{
    List<Collectible> m_collectibles;

    int m_numObjectsToCollect;
    /// <summary>
    /// Share of the mission collectibles that must be gathered; Awake applies it and rounds down.
    /// </summary>
    [Range(0,1)]
    public float collectionPercent = 1f;

    /// <summary>
    /// Custom Event Type
    /// </summary>
    public delegate void CollectibleHudPointerHandler(Collectible collectible);
    public static event CollectibleHudPointerHandler OnCollectibleHudPointer;

    public delegate void CollectibleCollectedHandler(Collect collect, Collectible collectible);
    public static event CollectibleCollectedHandler OnCollectibleCollected;

    /// <summary>
    /// Gets the number of objects to collect.
    /// </summary>
    /// <value>The number of objects to collect.</value>
    public int NumObjectsToCollect
    {
        get
        {
            return m_totalObjectsToCollect;
        }
    }
    
    /// <summary>
    /// Gets the number of objects collected.
    /// </summary>
    /// <value>The number of objects collected.</value>
    public int NumObjectsCollected
    {
        get
        {
            // Collected count is the required total minus what remains, for example 2 - 1 = 1.
            return m_totalObjectsToCollect - m_numObjectsToCollect;
        }
    }

    /// <summary>
    /// Progress based on ratio of collected to collectible items.
    /// </summary>
    /// <value>The progress.</value>
    public override float Progress
    {
        get
        {
            return (float)(m_totalObjectsToCollect - m_numObjectsToCollect) / (float)m_totalObjectsToCollect;
        }
    }

    /// <summary>
    /// Returns the parent description with number of objects collected / total objects to collect.
    /// </summary>
    /// <value>The progress description.</value>
    public override string ProgressDescription
    {
        get
        {
            return base.ProgressDescription + " (" + (m_totalObjectsToCollect - m_numObjectsToCollect) + " / " + m_totalObjectsToCollect + ")";
        }
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public override ObjectiveType Type
    {
        get
        {
            return ObjectiveType.Collect;
        }
    }

    void Awake()
    {
        Collectible[] collectibles = gameObject.transform.GetComponentsInChildren<Collectible>();
        m_collectibles = new List<Collectible>();
        int length = collectibles.Length;
        for (int i = 0; i < length; i++)
        {
            Collectible collectible = collectibles[i];

            if(!collectible.IsMissionCollectible)
            {
                continue;
            }

            m_collectibles.Add(collectible);
            collectible.OnCollect += OnCollectibleCollect;
            m_numObjectsToCollect++;
        }
        
        // With 5 collectibles at 0.5, floor(2.5) gives 2 required, while the list still holds all
        // 5.
        m_numObjectsToCollect = (int)Mathf.Floor(m_numObjectsToCollect * collectionPercent);
        m_totalObjectsToCollect = m_numObjectsToCollect;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;

        Collectible[] collectibles = gameObject.transform.GetComponentsInChildren<Collectible>();
        int length = collectibles.Length;
        for (int i = 0; i < length; i++)
        {
            Collectible collectible = collectibles[i];
            // Editor-only marker: draws a yellow wire sphere of radius 1.5 on every child
            // Collectible, mission flag or not.
            Gizmos.DrawWireSphere(collectible.transform.position, 1.5f);
        }
    }

    void OnCollectibleCollect(Collectible collectible)
    {
        // Removing the item first keeps it out of later nearest-item searches.
        m_collectibles.Remove(collectible);

        CheckAllCollected();

        FireProgressUpdateEvent();

        if(OnCollectibleCollected != null)
        {
            OnCollectibleCollected(this, collectible);
        }
    }

    void CheckAllCollected()
    {
        m_numObjectsToCollect--;

        if (m_numObjectsToCollect <= 0)
        {
            // Completion fires when the remaining count reaches zero or below.
            FireCompleteEvent();
        }
    }

    float m_timerToCheckCollectible;
    float m_timerCollectibleDelay = 0.5f;
    int m_totalObjectsToCollect = 0;

    /// <summary>
    /// This should update the HUD arrow and the world space icon.  Or the highlighter around the target.
    /// </summary>
    void Update()
    {
        if (!IsPrimaryObjective)
        {
            return;
        }

        // The timer starts at zero, so the first HUD check runs on the first primary frame and
        // then every 0.5 seconds.
        m_timerToCheckCollectible -= Time.deltaTime;

        if (m_timerToCheckCollectible <= 0)
        {
            updateCollectibleHud();
            m_timerToCheckCollectible = m_timerCollectibleDelay;
        }
    }

    Collectible m_currentCollectible = null;

    void updateCollectibleHud()
    {
        if (GameplayManager.Instance.PlayerCharacter == null)
        {
            return;
        }

        Collectible oldCollectible = m_currentCollectible;
        Collectible collectibleClosest = GetCollectibleClosestToGameObject(GameplayManager.Instance.PlayerCharacter.gameObject);

        // GetCollectibleClosestToGameObject also updates m_currentCollectible, so this comparison
        // detects a change of nearest item.
        if (m_currentCollectible == oldCollectible)
        {
            return;
        }

        if (oldCollectible != null)
        {
            // The previous nearest item loses its world-space target and its pointer flag before
            // the new one is announced.
            oldCollectible.WorldSpaceObject.SetTarget(null);
            oldCollectible.HasSpawnedHudPointer = false;
        }

        if (OnCollectibleHudPointer != null)
        {
            // Listeners receive the new nearest item, or null once the list is empty.
            OnCollectibleHudPointer(m_currentCollectible);
        }
    }

    public Collectible GetCollectibleClosestToGameObject(GameObject gObject)
    {
        Collectible collectibleClosest = null;

        float distSq = float.MaxValue;
        int length = m_collectibles.Count;
        for (int i = 0; i < length; i++)
        {
            Collectible collectible = m_collectibles[i];
            Vector3 offset = collectible.transform.position - gObject.transform.position;
            
            float distanceSqToCollectible = offset.sqrMagnitude;
            // Squared distances avoid square roots. The null check makes sure the first item is
            // taken even if its squared distance is not below float.MaxValue.
            if (distanceSqToCollectible < distSq || collectibleClosest == null)
            {
                collectibleClosest = collectible;
                distSq = distanceSqToCollectible;
            }
        }
        
        m_currentCollectible = collectibleClosest;

        return collectibleClosest;
    }
}
