/*
 * Keeps a capped energy meter that refills with real time and is saved with the game. Instance
 * creates a persistent GameObject on first use, and Awake sets full energy with the first gain ten
 * minutes ahead. When GameState loads a save, it then overwrites both values through
 * ReadFromHashTable. After Start, a coroutine polls every half second, adds the energy earned
 * since the gain time, schedules the next gain and saves the whole game.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the game state updated. For example, when datetimes pass by this class updates score multipliers.
/// </summary>
public class GameStateUpdater : MonoBehaviour
{

    //--------------------------------------------------public
    public delegate void GameStateUpdaterEnergyHandler(int energy);
    /// <summary>
    /// Raised by the Energy setter with the clamped value; Awake and ReadFromHashTable set the
    /// field directly and raise nothing.
    /// </summary>
    public static event GameStateUpdaterEnergyHandler OnEnergyUpdated;
    /// <summary>
    /// Return a single instance of this class.
    /// </summary>
    /// <value>The instance.</value>
    public static GameStateUpdater Instance
    {
        get
        {
            if (m_instance == null)
            {
                // AddComponent runs Awake at once, which already stores the component in
                // m_instance; DontDestroyOnLoad keeps the object and its energy coroutine across
                // scene loads.
                GameObject gameStateUpdaterObject = new GameObject("GameStateUpdater");
                gameStateUpdaterObject.AddComponent<GameStateUpdater>();
                DontDestroyOnLoad(gameStateUpdaterObject);
                m_instance = gameStateUpdaterObject.GetComponent<GameStateUpdater>();
            }

            return m_instance;
        }
    }

    public static int MaxEnergy = 10;

    public int Energy
    {
        get
        {
            return m_energy;
        }

        set
        {
            // Clamped to the range 0 to MaxEnergy, so gains past the cap are dropped: 9 + 3 gives
            // 10.
            m_energy = Mathf.Clamp(value, 0, MaxEnergy);

            if (OnEnergyUpdated != null)
            {
                OnEnergyUpdated(m_energy);
            }
        }
    }

    public TimeSpan TimeUntilNextEnergy
    {
        get
        {
            // Negative once the gain time has passed and the coroutine has not yet caught up.
            TimeSpan result = m_nextEnergyGainTime - GameState.NowTimeDateTime;
            return result;
        }
    }

    public DateTime NextEnergyGainTime
    {
        get
        {
            return m_nextEnergyGainTime;
        }
        set
        {
            m_nextEnergyGainTime = value;
        }
    }
    /// <summary>
    /// Keeps the game state updated. To be called on MonoBehaviour's Awake method.
    /// </summary>
    void Awake()
    {
        if (m_instance != null)
        {
            Debug.Log("An instance of GameStateUpdater already exists. Destroying this one");
            Destroy(this);
        }
        else
        {
            m_instance = this;
        }

        m_energy = MaxEnergy;
        m_nextEnergyGainTime = GameState.NowTimeDateTime.AddSeconds(SecondsPerEnergyGain);
    }

    void Start()
    {
        StartCoroutine(UpdateEnergy());
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Hero", GameState.CurrentHero.ToString());
            eventParams.Add("Energy", m_energy.ToString());
            eventParams.Add("Shields", GemTracker.Instance.Gems.ToString());
            F84Flurry.LogEventWithParameters("OnApplicationPaused", eventParams, false);
        }
    }

    IEnumerator UpdateEnergy()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (GameState.NowTimeDateTime > m_nextEnergyGainTime)
            {
                TimeSpan timePast = DateTime.Now - m_nextEnergyGainTime;

                int energyGain = 1;

                // Gain is 1 plus one for every full 600 seconds past the due time; 1300 seconds
                // late gives 1 + 2 = 3.
                int additionalEnergy = Mathf.FloorToInt((float)timePast.TotalSeconds / SecondsPerEnergyGain);

                energyGain += additionalEnergy;

                Energy += energyGain;

                // The next gain is timed from now, so the part of an interval beyond the last full
                // one is not carried over.
                m_nextEnergyGainTime = GameState.NowTimeDateTime.AddSeconds(SecondsPerEnergyGain);

                SfxLibrary.Instance.OnUiRecharge();

                // Saves the whole game after every gain.
                GameState.Save();
            }
        }
    }

    public void ReadFromHashTable(Hashtable hashtable)
    {
        if (hashtable.ContainsKey("Energy"))
        {
            // Saved numbers decode as boxed doubles, hence the cast through double; the gain time
            // is stored with ToBinary and restored with FromBinary.
            m_energy = (int)(double)hashtable["Energy"];
        }
        if (hashtable.Contains("NextEnergyGainTime"))
        {
            m_nextEnergyGainTime = DateTime.FromBinary((long)(double)hashtable["NextEnergyGainTime"]);
        }
    }

    public Hashtable WriteToHashTable()
    {
        Hashtable hashtable = new Hashtable();
        hashtable["Energy"] = m_energy;
        hashtable["NextEnergyGainTime"] = m_nextEnergyGainTime.ToBinary();

        return hashtable;
    }

    //------------------------------------------------private
    private const int SecondsPerEnergyGain = 600;

    private DateTime m_nextEnergyGainTime;

    private int m_energy;

    private static GameStateUpdater m_instance;
}
