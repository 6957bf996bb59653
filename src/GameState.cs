/*
 * Owns the player state that persists between sessions and builds it at startup. The constructor
 * registers achievements, loads character definitions and the JSON save stored under the
 * PlayerPrefs key "AllSaveData", and decides whether this is a first launch. It then starts
 * purchases, ads and analytics. LoadFromSave and Save mirror each other: each section sits under a
 * shared key, so any change to a key or format must be made on both sides. Static fields hold the
 * current hero, the character definitions and a shared render texture, while the instance reached
 * through Instance holds flags that are saved with the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps track of all state that's saved between sessions.
/// </summary>
public class GameState
{
    /// <summary>
    /// The numeric values are passed to QualitySettings.SetQualityLevel as indices, so Low, Medium
    /// and High must keep this order to map to quality levels 0, 1 and 2.
    /// </summary>
    public enum DeviceQuality
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Saved by name and read back with Enum.Parse, so renaming a member makes older saves that
    /// hold the old name throw on load.
    /// </summary>
    public enum EveryplayRecordType
    {
        NoFaceCam,
        AudioOnly,
        FaceCam
    }

    public delegate void CurrentHeroChangeHandler(CharacterManager.Characters previousHero, CharacterManager.Characters newHero);
    /// <summary>
    /// Static, so it does not depend on any instance; the CurrentHero setter raises it on every
    /// assignment, including the one made while a save loads, even when the hero stays the same.
    /// </summary>
    public static event CurrentHeroChangeHandler OnCurrentHeroChanged;

    private static GameState m_instance = null;
    /// <summary>
    /// Default hero until a save or a caller assigns CurrentHero.
    /// </summary>
    private static CharacterManager.Characters m_currentHero = CharacterManager.Characters.Seer;

    /// <summary>
    /// These keys name sections of the save Hashtable and are used by both Save and LoadFromSave,
    /// so changing one makes existing saves lose that section. The achievement load also reads the
    /// literal "Achievements", so this value has to stay equal to it.
    /// </summary>
    public static string AchievementHashTableKey = "Achievements";
    public static string MissionTrackerHashTableKey = "MissionTracker";
    public static string DailyChallengesHashTableKey = "DailyChallenges";
    public static string GameStateUpdaterHashTableKey = "GameStateUpdater";
    public static string TutorialManagerHashTableKey = "TutorialManager";
    public static string VungleManagerHashTableKey = "VungleManager";
    public static string RateOurAppHashTableKey = "RateOurApp";

	/// <summary>
	/// Order matters: InitializeIAPs pairs indices 0 to 3 with 50, 125, 400 and 1000 shields and
	/// with the debug prices in the same order.
	/// </summary>
	public static string[] ProductIDs = new string[]
        { "com.lanvadex.herocommand.iap0",
          "com.lanvadex.herocommand.iap1",
          "com.lanvadex.herocommand.iap2",
          "com.lanvadex.herocommand.iap3" };
	
	/// <summary>
	/// Filled by InitializeIAPs through Dictionary.Add, which throws on a repeated key, so that
	/// method can run only once per process; OnPurchaseSuccessful looks up each credit here.
	/// </summary>
	public static Dictionary<string, int> ProductAmounts = new Dictionary<string, int>(ProductIDs.Length);

    /// <summary>
    /// Static holder read and written only through ForcedMission; it is not part of the save.
    /// </summary>
    private static MissionData m_forcedMission = null;

    public const string StorePageUrl = "https://apps.example/app/hero-command/id000000000";
    private const string AndroidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";

    private const string FlurryApiKey = "";

    /// <summary>
    /// Shield count that the constructor grants when the launch is treated as a first launch.
    /// </summary>
    private const int m_initialPremiumAmount = 55;

    public const float ChanceForShields = 0.013f;

    /// <summary>
    /// Only InitQualitySettings changes this, and it always sets High.
    /// </summary>
    private static DeviceQuality s_deviceQuality = DeviceQuality.High;

    /// <summary>
    /// When false, Save returns without writing anything.
    /// </summary>
    private static bool m_allowSaving = true;

    /// <summary>
    /// Set in the constructor to the shared MissionTracker instance, which Save encodes through the
    /// MissionTracker property.
    /// </summary>
    private MissionTracker m_missionTracker;
    /// <summary>
    /// Rebuilt by LoadDefinitions on every load and keyed by character name; null until the first
    /// load has run.
    /// </summary>
    private static Dictionary<string, CharacterDefinition> m_characterDefinitions;
    private bool m_allPagesUnlocked;
    /// <summary>
    /// True when no "AllSaveData" key existed at startup, or when a save was thrown away because of
    /// the tutorial check; it is not updated after the constructor.
    /// </summary>
    private bool m_isFirstLaunch;
    private bool m_wasMissionJustCompleted;
    private bool m_hasLikedOnFacebook;
    private EveryplayRecordType m_everyplayRecordType;
    private static RenderTexture m_menuCharacterRenderTexture;
    /// <summary>
    /// Written to and read from the save under the "DownloadedConfigJSON" key.
    /// </summary>
    private string m_downloadedConfigJSON = string.Empty;

    public GameState()
    {
        // Must come first: LoadFromSave and the calls it makes reach this object through Instance,
        // and without this assignment that getter would construct another GameState.
        m_instance = this;
        // Caps rendering at 60 frames per second and lets the screen dim after 300 seconds without
        // input.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = 300;
        // Achievements and daily challenges are set up before LoadFromSave hands them their saved
        // data.
        RegisterAchievements();
        DailyChallenges.DailyChallengeManager.Instance.Initialize();
        if (m_missionTracker == null)
        {
            m_missionTracker = MissionTracker.Instance;
        }
        // Loads definitions and any save; the first-launch check below reads the save key only
        // after this.
        LoadFromSave();
        m_isFirstLaunch = !PlayerPrefs.HasKey("AllSaveData");
        // A save that exists but whose tutorial save index is -1 and whose tutorial is not
        // complete counts as a first launch. Every PlayerPrefs key is deleted, not only the save,
        // and state is loaded again with no save data.
        if (!m_isFirstLaunch && GameTutorial.TutorialManager.Instance.TutorialSaveIndex == -1 && !GameTutorial.TutorialManager.Instance.TutorialComplete)
        {
            m_isFirstLaunch = true;
            PlayerPrefs.DeleteAll();
            LoadFromSave();
        }
        if (m_isFirstLaunch)
        {
            // Sets the count outright rather than adding to it, replacing whatever LoadFromSave
            // gave the tracker.
            GemTracker.Instance.Gems = m_initialPremiumAmount;
        }
        if (!m_isFirstLaunch && GameTutorial.TutorialManager.Instance.TutorialComplete)
        {
            // Only returning players who finished the tutorial register for remote notifications
            // at startup.
            F84AWS.Instance.RegisterForRemoteNotifcations();
        }
        // Purchases, ads and analytics start last, after the save has been applied.
        InitializeIAPs();
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
        F84Flurry.Init(FlurryApiKey);
    }

    #region Properties

    /// <summary>
    /// Creates the state on first access; because the constructor stores itself in m_instance, the
    /// most recently constructed GameState is the one returned.
    /// </summary>
    public static GameState Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameState();
            }
            return m_instance;
        }
    }

    public MissionTracker MissionTracker
    {
        get
        {
            return m_missionTracker;
        }
    }

    /// <summary>
    /// Local time as total seconds, fraction included, computed from the ticks of DateTime.Now.
    /// </summary>
    public static double NowTimeSeconds
    {
        get
        {
            TimeSpan span = new TimeSpan(System.DateTime.Now.Ticks);
            return span.TotalSeconds;
        }
    }

    /// <summary>
    /// Turns NowTimeSeconds back into a DateTime after truncating it to whole seconds, so
    /// 12:00:05.7 becomes 12:00:05; the energy timer compares against this value.
    /// </summary>
    public static System.DateTime NowTimeDateTime
    {
        get
        {
            return new System.DateTime((long)NowTimeSeconds * TimeSpan.TicksPerSecond);
        }
    }

    public static CharacterManager.Characters CurrentHero
    {
        get
        {
            return m_currentHero;
        }

        set
        {
            // The old value is captured before the assignment so handlers receive both heroes.
            CharacterManager.Characters oldHero = m_currentHero;
            m_currentHero = value;
            if (OnCurrentHeroChanged != null)
            {
                OnCurrentHeroChanged(oldHero, value);
            }
        }
    }

    public bool AllPagesUnlocked
    {
        get
        {
            return m_allPagesUnlocked;
        }

        set
        {
            m_allPagesUnlocked = value;
        }
    }

    /// <summary>
    /// Looks up the definition by the enum name of CurrentHero; the Dictionary indexer throws
    /// KeyNotFoundException when the definitions have no entry with that name.
    /// </summary>
    public static CharacterDefinition CurrentCharacterDefinition
    {
        get
        {
            return CharacterDefinitions[CurrentHero.ToString()];
        }
    }

    public static Dictionary<string, CharacterDefinition> CharacterDefinitions
    {
        get
        {
            return m_characterDefinitions;
        }
    }

    public bool IsFirstLaunch
    {
        get
        {
            return m_isFirstLaunch;
        }
    }

    /// <summary>
    /// Reads PlayerPrefs directly, so unlike IsFirstLaunch it reflects saves written after startup.
    /// </summary>
    public bool HasSaveData
    {
        get
        {
            return PlayerPrefs.HasKey("AllSaveData");
        }
    }

    public string DownloadedConfigJSON
    {
        get
        {
            return m_downloadedConfigJSON;
        }

        set
        {
            m_downloadedConfigJSON = value;
        }
    }

    public bool WasMissionJustCompleted
    {
        get
        {
            return m_wasMissionJustCompleted;
        }

        set
        {
            m_wasMissionJustCompleted = value;
        }
    }

    public bool HasLikedOnFacebook
    {
        get
        {
            return m_hasLikedOnFacebook;
        }
        set
        {
            m_hasLikedOnFacebook = value;
        }
    }

    public EveryplayRecordType RecordType
    {
        get
        {
            return m_everyplayRecordType;
        }
        set
        {
            m_everyplayRecordType = value;
        }
    }
    public static MissionData ForcedMission
    {
        get
        {
            return m_forcedMission;
        }
        set
        {
            m_forcedMission = value;
        }
    }

    /// <summary>
    /// Created on first access at 512 by 1024 with a 16-bit depth buffer and ARGB32 color, then
    /// shared by every caller.
    /// </summary>
    public static RenderTexture MenuCharacterRenderTexture
    {
        get
        {
            if (m_menuCharacterRenderTexture == null)
            {
                m_menuCharacterRenderTexture = new RenderTexture(512, 1024, 16, RenderTextureFormat.ARGB32);
            }
            return m_menuCharacterRenderTexture;
        }
    }

    public static DeviceQuality CurrentDeviceQuality
    {
        get
        {
            return s_deviceQuality;
        }
    }

    #endregion
    /// <summary>
    /// Logs hardware figures, then sets quality to High whatever they say. Low would cap the shader
    /// LOD at 100 while Medium and High allow 1000, and the enum value selects the quality level
    /// with expensive changes applied.
    /// </summary>
    private void InitQualitySettings()
    {
        Debug.Log("//==================================================//");
        Debug.Log("graphicsPixelFillrate: " + SystemInfo.graphicsPixelFillrate);
        Debug.Log("graphicsMemorySize: " + SystemInfo.graphicsMemorySize);
        Debug.Log("processorType: " + SystemInfo.processorType);
        Debug.Log("systemMemorySize: " + SystemInfo.systemMemorySize);
        Debug.Log("processorCount: " + SystemInfo.processorCount);
        Debug.Log("//==================================================//");
        s_deviceQuality = DeviceQuality.High;

        Debug.Log("SETTING DEVICE QUALITY: " + s_deviceQuality.ToString());
        switch (s_deviceQuality)
        {
            case DeviceQuality.Low:
                Shader.globalMaximumLOD = 100;
                break;
            case DeviceQuality.Medium:
                Shader.globalMaximumLOD = 1000;
                break;
            case DeviceQuality.High:
                Shader.globalMaximumLOD = 1000;
                break;
        }
        QualitySettings.SetQualityLevel((int)s_deviceQuality, true);
    }

	/// <summary>
	/// Records the shield amount for each product, hooks the purchase and billing events, starts
	/// the purchase manager and adds four debug products.
	/// </summary>
	private void InitializeIAPs()
    {
		ProductAmounts.Add(ProductIDs[0], 50);
		ProductAmounts.Add(ProductIDs[1], 125);
		ProductAmounts.Add(ProductIDs[2], 400);
		ProductAmounts.Add(ProductIDs[3], 1000);
        // The handlers are attached before Init runs.
        F84IAPManager.PurchaseSuccessfulEvent += OnPurchaseSuccessful;
        F84IAPManager.BillingSupportedEvent += OnBillingSupported;
        F84IAPManager.Init(AndroidPublicKey);
        // Names come from localization; each description joins the amount with fixed text, as in
        // "400 Hero Shields", and the prices are fixed strings from $0.99 to $9.99.
        F84IAPManager.IAPProduct Product0 = new F84IAPManager.IAPProduct(ProductIDs[0], Localization.Get("IAP_SHIELDS_0_NAME"), ProductAmounts[ProductIDs[0]] + " Hero Shields", "$0.99");
        F84IAPManager.IAPProduct Product1 = new F84IAPManager.IAPProduct(ProductIDs[1], Localization.Get("IAP_SHIELDS_1_NAME"), ProductAmounts[ProductIDs[1]] + " Hero Shields", "$1.99");
        F84IAPManager.IAPProduct Product2 = new F84IAPManager.IAPProduct(ProductIDs[2], Localization.Get("IAP_SHIELDS_2_NAME"), ProductAmounts[ProductIDs[2]] + " Hero Shields", "$4.99");
        F84IAPManager.IAPProduct Product3 = new F84IAPManager.IAPProduct(ProductIDs[3], Localization.Get("IAP_SHIELDS_3_NAME"), ProductAmounts[ProductIDs[3]] + " Hero Shields", "$9.99");
        F84IAPManager.DebugProducts.Add(Product0);
        F84IAPManager.DebugProducts.Add(Product1);
        F84IAPManager.DebugProducts.Add(Product2);
        F84IAPManager.DebugProducts.Add(Product3);
    }

    /// <summary>
    /// Once billing is reported as supported, requests store data for all four product IDs.
    /// </summary>
    private void OnBillingSupported()
    {
		F84IAPManager.RequestProductData(ProductIDs);
    }

    /// <summary>
    /// Credits the bought amount and logs it. An ID not in ProductAmounts throws at the gem update,
    /// after the sound has already been scheduled and before analytics.
    /// </summary>
    private void OnPurchaseSuccessful(string productID)
    {
        // GameState is not a MonoBehaviour, so the delayed sound runs as a coroutine on the
        // GameStateUpdater object.
        GameStateUpdater.Instance.StartCoroutine(PlayPurchaseSoundEffect());
        // For example, the product at index 2 adds 400 shields.
        GemTracker.Instance.updateGemCount(ProductAmounts[productID], true, 1f);

        Dictionary<string, string> eventParams = new Dictionary<string, string>();
        eventParams.Add("IAP", productID);
        eventParams.Add("Amount", ProductAmounts[productID].ToString());
        eventParams.Add("Hero", CurrentHero.ToString());
        // The event records the product, its amount and the current hero.
        F84Flurry.LogEventWithParameters("OnPremiumCurrencyPurchasedFinished", eventParams, false);
    }

    /// <summary>
    /// Waits one second before playing the purchase sound.
    /// </summary>
    public System.Collections.IEnumerator PlayPurchaseSoundEffect()
    {
        yield return new WaitForSeconds(1f);
        SfxLibrary.Instance.OnUiPurchase();
    }

    /// <summary>
    /// Load the game state from a save
    /// </summary>
    private static void LoadFromSave()
    {
        Debug.Log("LoadFromSave()");
        // The decoded save may be null; LoadDefinitions accepts that, and every section after it
        // is skipped.
        Hashtable loadedData = (Hashtable)MiniJSON.jsonDecode(PlayerPrefs.GetString("AllSaveData"));

        // Runs before the null check so that character definitions exist even without a save.
        LoadDefinitions(loadedData);
        if (loadedData != null)
        {
            // Each section is optional: a missing key leaves that system as it was, so saves
            // written before a section existed still load.
            if (loadedData.ContainsKey("DownloadedConfigJSON"))
            {
                // Goes through Instance, which works during construction only because the
                // constructor has already set m_instance.
                Instance.DownloadedConfigJSON = (string)loadedData["DownloadedConfigJSON"];
            }
            if (loadedData.ContainsKey("LiteVersion"))
            {
                Debug.Log(loadedData["LiteVersion"]);
                LiteVersionManager.Instance.Decode((Hashtable)loadedData["LiteVersion"]);
            }
            else
            {
                Debug.Log("Nope.");
            }
            if (loadedData.ContainsKey(MissionTrackerHashTableKey))
            {
                MissionTracker.Instance.GetFromEncodedData((Hashtable)loadedData[MissionTrackerHashTableKey]);
            }
            if (loadedData.ContainsKey("CurrentCharacter"))
            {
                // Assigning CurrentHero raises OnCurrentHeroChanged during the load.
                CurrentHero = CharacterManager.GetCharacterFromString((string)loadedData["CurrentCharacter"]);
            }
            if (loadedData.ContainsKey(AchievementHashTableKey))
            {
                AchievementManager.Instance.ReadFromHashTable((Hashtable)loadedData["Achievements"]);
            }

            if (loadedData.ContainsKey(GameStateUpdaterHashTableKey))
            {
                GameStateUpdater.Instance.ReadFromHashTable((Hashtable)loadedData[GameStateUpdaterHashTableKey]);
            }
            if (loadedData.ContainsKey(DailyChallengesHashTableKey))
            {
                DailyChallenges.DailyChallengeManager.Instance.ReadFromHashTable((Hashtable)loadedData[DailyChallengesHashTableKey]);
            }
            if (loadedData.ContainsKey(TutorialManagerHashTableKey))
            {
                GameTutorial.TutorialManager.Instance.ReadFromHashTable((Hashtable)loadedData[TutorialManagerHashTableKey]);
            }
            if (loadedData.ContainsKey(VungleManagerHashTableKey))
            {
                F84VungleManager.ReadFromHashTable((Hashtable)loadedData[VungleManagerHashTableKey]);
            }
            if (loadedData.ContainsKey(RateOurAppHashTableKey))
            {
                F84RateOurApp.ReadFromHashTable((Hashtable)loadedData[RateOurAppHashTableKey]);
            }
            if (loadedData.ContainsKey("Gems"))
            {
                // JSON numbers come back boxed as double, so they are unboxed to double and then
                // converted to int; a direct (int) unbox would throw InvalidCastException.
                GemTracker.Instance.updateGemCount((int)(double)loadedData["Gems"], false, 0);
            }
            if (loadedData.ContainsKey("HasLikedOnFacebook"))
            {
                Instance.HasLikedOnFacebook = (bool)loadedData["HasLikedOnFacebook"];
            }
            if (loadedData.ContainsKey("EveryplayRecordType"))
            {
                // The record type is stored by name and parsed back; an unknown name throws
                // ArgumentException.
                Instance.RecordType = (EveryplayRecordType)Enum.Parse(typeof(EveryplayRecordType), loadedData["EveryplayRecordType"].ToString());
            }
        }
    }

    public static bool AllowSaving
    {
        get
        {
            return m_allowSaving;
        }
        set
        {
            m_allowSaving = value;
        }
    }

    /// <summary>
    /// Save the game state to a local save file
    /// </summary>
    public static void Save()
    {
        // Saving can be switched off through AllowSaving.
        if (!m_allowSaving)
        {
            return;
        }

        Hashtable saveData = new Hashtable();

        saveData["DownloadedConfigJSON"] = Instance.DownloadedConfigJSON;

        // The hero is written through GetCharacterDefinitionKey and read back through
        // GetCharacterFromString, so the two must agree.
        saveData["CurrentCharacter"] = CharacterManager.GetCharacterDefinitionKey(CurrentHero);
        Hashtable charDefinitions = new Hashtable();
        saveData["CharacterDefinitions"] = charDefinitions;

        foreach (KeyValuePair<string, CharacterDefinition> charDef in m_characterDefinitions)
        {
            // Only player-controlled characters are stored; the rest are rebuilt from resources on
            // every load.
            if (charDef.Value.isPlayerControlled)
            {
                charDefinitions[charDef.Key] = charDef.Value.SaveData(charDef.Key);
            }
        }

        saveData[AchievementHashTableKey] = AchievementManager.Instance.WriteToHashTable();

        saveData[MissionTrackerHashTableKey] = Instance.MissionTracker.Encode();

        // Stored as an int, but LoadFromSave reads it back as a double.
        saveData["Gems"] = GemTracker.Instance.Gems;

        saveData[GameStateUpdaterHashTableKey] = GameStateUpdater.Instance.WriteToHashTable();
        saveData[DailyChallengesHashTableKey] = DailyChallenges.DailyChallengeManager.Instance.WriteToHashTable();
        saveData[TutorialManagerHashTableKey] = GameTutorial.TutorialManager.Instance.WriteToHashTable();
        saveData[VungleManagerHashTableKey] = F84VungleManager.WriteToHashTable();
        saveData[RateOurAppHashTableKey] = F84RateOurApp.WriteToHashTable();
        saveData["HasLikedOnFacebook"] = Instance.HasLikedOnFacebook;
        saveData["EveryplayRecordType"] = Instance.RecordType.ToString();
        saveData["LiteVersion"] = LiteVersionManager.Instance.Encode();


        // Everything is written as one JSON string under "AllSaveData", and PlayerPrefs.Save then
        // writes it to storage, after which HasSaveData is true.
        PlayerPrefs.SetString("AllSaveData", MiniJSON.jsonEncode(saveData));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds every definition from the CharacterDefinitions and SkillDefinitions resources, then
    /// hands each character its saved entry.
    /// </summary>
    private static void LoadDefinitions(Hashtable saveData)
    {
        // With no save, or no character section in it, each character receives null save data.
        Hashtable charDefSaveData = saveData != null ? (Hashtable)saveData["CharacterDefinitions"] : null;
        TextAsset charDefText = ResourceFactory.LoadResource<TextAsset>("CharacterDefinitions");
        Hashtable charDefHash = (Hashtable)MiniJSON.jsonDecode(charDefText.text);
        // Each resource is unloaded right after its text is decoded, since only the decoded
        // Hashtable is kept.
        ResourceFactory.UnloadResource("CharacterDefinitions");

        TextAsset charSkillDefText = ResourceFactory.LoadResource<TextAsset>("SkillDefinitions");
        Hashtable charSkillDefHash = (Hashtable)MiniJSON.jsonDecode(charSkillDefText.text);
        ResourceFactory.UnloadResource("SkillDefinitions");

        m_characterDefinitions = new Dictionary<string, CharacterDefinition>();

        // The list of characters comes from the resource, not the save: saved entries for names
        // not in the resource are ignored, and skills are looked up under the same name.
        foreach (DictionaryEntry entry in charDefHash)
        {
            Hashtable charSaveHash = charDefSaveData != null ? (Hashtable)charDefSaveData[(string)entry.Key] : null;
            CharacterDefinition newEntry = new CharacterDefinition();
            newEntry.CharacterClass = CharacterManager.GetCharacterFromString((string)entry.Key);
            newEntry.LoadStatDataFromCharacterDefinitions((Hashtable)entry.Value);
            newEntry.LoadSkillDataFromSkillDefinitions((Hashtable)charSkillDefHash[(string)entry.Key]);
            // Save data is loaded last, after stats and skills have come from the resources.
            newEntry.LoadFromSaveData(charSaveHash, (string)entry.Key);

            m_characterDefinitions[((string)entry.Key).ToString()] = newEntry;
        }
    }

    /// <summary>
    /// Registers six achievements, each with a three-value float array and a three-value int array;
    /// for example, COMPLETE_MISSIONS gets 1, 10 and 50 with 5, 10 and 25.
    /// </summary>
    private void RegisterAchievements()
    {
        AchievementManager achievements = AchievementManager.Instance;
        achievements.RegisterAchievement("COMPLETE_MISSIONS", new float[] { 1, 10, 50 }, new int[] { 5, 10, 25 });
        achievements.RegisterAchievement("DEAL_DAMAGE", new float[] { 1000, 10000, 100000 }, new int[] { 5, 10, 25 });
        achievements.RegisterAchievement("DESTROY_CRATES", new float[] { 10, 50, 200 }, new int[] { 5, 10, 25 });
        achievements.RegisterAchievement("DEFEAT_SANDWITCH_MINIONS", new float[] { 25, 100, 500 }, new int[] { 5, 10, 25 });
        achievements.RegisterAchievement("DEFEAT_ZOMBI_MINIONS", new float[] { 25, 100, 500 }, new int[] { 5, 10, 25 });
        achievements.RegisterAchievement("DEFEAT_DARKGNOMES", new float[] { 25, 100, 500 }, new int[] { 5, 10, 25 });
    }

    #region Utility Functions

    //--------------------------------------------------------------
    public static string convertTimeToString(TimeSpan timeSpan)
    {
        // Days appear only when at least one, and once a larger unit is shown, smaller zero units
        // still print; seconds always print. For example, 1 day, 0 hours, 5 minutes and 3 seconds
        // gives "1d 0h 5m 3s", while 45 seconds gives "45s".
        string result = string.Empty;

        if (timeSpan.Days >= 1)
        {
            result += timeSpan.Days.ToString() + "d ";
        }
        if (timeSpan.Hours >= 1)
        {
            result += timeSpan.Hours.ToString() + "h ";
        }
        else if (result != string.Empty)
        {
            result += "0h ";
        }
        if (timeSpan.Minutes >= 1)
        {
            result += timeSpan.Minutes.ToString() + "m ";
        }
        else if (result != string.Empty)
        {
            result += "0m ";
        }

        result += timeSpan.Seconds.ToString() + "s";
        return result;
    }

    public static bool IsPointWithInView(Vector3 position, float offsetX = 0f, float offsetY = 0f)
    {
        // Viewport x and y run from 0 to 1 across the view, and z is the distance in front of the
        // camera. Offsets shrink the box on each side, so offsetX 0.1 needs x strictly between 0.1
        // and 0.9, and points behind the camera fail the z test.
        Vector3 screenPosition = Camera.main.WorldToViewportPoint(position);

        // Is in screen bounds
        if (screenPosition.x > offsetX && screenPosition.x < 1f - offsetX &&
            screenPosition.y > offsetY && screenPosition.y < 1f - offsetY &&
            screenPosition.z > 0f)
        {
            return true;
        }
        return false;
    }
    #endregion
}
