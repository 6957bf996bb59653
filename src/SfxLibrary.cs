/*
 * Central sound dispatcher for a Unity scene. It holds clips assigned in the Inspector and turns
 * game events, animation-event strings and UI calls into AudioMgr PlaySFX, PlayVO and PlayMusic
 * calls, each with a fixed volume. Awake publishes the first instance through Instance and takes
 * the sibling AudioMgr, Start reserves one looping channel, and OnEnable/OnDisable attach and
 * detach the static event handlers. On gameplay start it plays level music, moves the
 * AudioListener onto the player, adds ambient sound and seeds kill and collect counters that fire
 * voice lines at each quarter of progress. Looping sounds live in MixedAudioSource fields until
 * released, and CleanupEndMission undoes the gameplay-start setup when a mission succeeds.
 */
using UnityEngine;
using System.Collections;   // needed for Hash tables

/// <summary>
/// The string dispatchers below compare keys exactly and case-sensitively. A key with no matching
/// case plays nothing, so a renamed key in a caller goes silent without any error.
/// </summary>
public class SfxLibrary : MonoBehaviour
{
	/// <summary>
	/// Awake overwrites this with the AudioMgr on the same GameObject, so any Inspector value is
	/// discarded. Every sound path here goes through it, so that component must be present.
	/// </summary>
	public AudioMgr aManager;

	#region variables
	/// <summary>
	/// Only the first instance to run Awake sets this. Later instances leave it pointing at the
	/// first one.
	/// </summary>
	private static SfxLibrary m_instance;
	/// <summary>
	/// Gates HandleLowHealthLpFilter. OnGamePlayStart or the GameplayOn setter sets it true, and
	/// ResetLowHealthLpFilter clears it.
	/// </summary>
	private bool isGameplayOn = false;
	/// <summary>
	/// Throttle for OnUiUnlockLevel. While it is true, further unlock sounds and the hotspot voice
	/// line are skipped; ResetUiUnlockLevel clears it 5 seconds after it is set.
	/// </summary>
	private bool isLevelUnlocked = false;
	/// <summary>
	/// Throttle for the VIP hurt voice line. It is set when the line plays and cleared by
	/// OnStanHurtVoCanPlay 3 seconds later.
	/// </summary>
	private bool isStanHurt = false;
	/// <summary>
	/// Next fraction of defeated enemies that triggers a kill voice line. It starts at a quarter,
	/// grows by 0.25 after each line and is reset in OnGamePlayStart.
	/// </summary>
	private float VOKILLPERECENT = 0.25f;
	/// <summary>
	/// Uses the same quarter stepping as the kill threshold, applied to the fraction of
	/// collectibles gathered.
	/// </summary>
	private float VOCOLLECTPERECT = 0.25f;
	
	private string HotspotName;
	
	/// <summary>
	/// Starts at m_totalEnemies and counts down once per non-destructible death in VoRandomKill.
	/// </summary>
	private int m_numEnemiesToDefeat = 0;
	/// <summary>
	/// Sum of group sizes of the Minion and Villain spawn points under the primary objective, set
	/// by SetupVoRandomKill. While it is zero, no kill voice line plays.
	/// </summary>
	private int m_totalEnemies = 0;
	
	/// <summary>
	/// SetupVoOnCollectible sets both counters to the objective's NumObjectsToCollect, and
	/// OnCollectibleCollected counts this one down.
	/// </summary>
	private int m_numCollectibleLeft = 0;
	private int m_totalCollectibles = 0;

	/// <summary>
	/// Clip arrays are either passed whole to a PlaySFX or PlayVO overload or read at fixed
	/// positions in the dispatchers. Each array read by index must hold at least one more clip than
	/// the highest index used for it.
	/// </summary>
	public AudioClip[] SfxDeathBrute;
	public AudioClip[] SfxDeathThug;
	public AudioClip[] SfxDeathHolo;
	public AudioClip[] SfxDeathGThug;
	public AudioClip[] SfxDeathMThug;
	public AudioClip[] SfxDeathMechaGnome;
	public AudioClip[] SfxDeathMolotov;
	public AudioClip[] SfxDeathMummy;
	public AudioClip[] SfxDeathPimp;
	public AudioClip[] SfxDeathTankGnome;
	public AudioClip[] SfxDeathSandSnake;
	public AudioClip[] SfxDeathZombiSquash;
	public AudioClip[] SfxHitBasic;
	public AudioClip[] SfxHitSeerBasic;
	public AudioClip[] SfxImpactGnome;
	public AudioClip[] SfxImpactGolem;
	public AudioClip[] SfxImpactMechaGnome;
	public AudioClip[] SfxImpactBurrowSnake;
	public AudioClip[] SfxImpactStone;
	public AudioClip[] SfxSandBeet;
	public AudioClip[] SfxSandSkele;
	public AudioClip[] SfxSkillSandFist;
	public AudioClip[] SfxSandSpikes;
	public AudioClip[] SfxSkillStanWatch;
	public AudioClip[] SfxDeathSandBird; 
	public AudioClip[] SfxDeathSandDog;
	public AudioClip[] SfxDeathSandWurm;
	public AudioClip[] SfxDeathZomDragon;
	public AudioClip[] SfxDeathZomLt;
	public AudioClip[] SfxDeathZomImp;
	public AudioClip[] SfxDeathZomScythe;
	public AudioClip[] SfxDeathZomSquid;
	public AudioClip[] SfxExpelGhost;
	public AudioClip[] SfxFootCpt;
	public AudioClip[] SfxFootBrute;
	public AudioClip[] SfxFootChain;
	public AudioClip[] SfxFootGolem;
	public AudioClip[] SfxFootTwins;
	public AudioClip[] SfxFootZomBull;
	public AudioClip[] SfxRangeMechaGnome;
	public AudioClip[] SfxRangeTankGnome;
	public AudioClip[] SfxSkillCharge;
	public AudioClip[] SfxSkillHibiBeam;
	public AudioClip[] SfxSpawnGnome;
	public AudioClip[] SfxSpawnGnomePop;
	public AudioClip[] SfxSpawnSandBird;
	public AudioClip[] SfxSpawnZombiBull;
	public AudioClip[] SfxSwingFlurry;
	public AudioClip[] SfxSwingBrute;
	public AudioClip[] SfxSwingCpt;
	public AudioClip[] SfxSwingChain;
	public AudioClip[] SfxSwingIdleCpt;
	public AudioClip[] SfxSwingLob;
	public AudioClip[] SfxSwingMummy;
	public AudioClip[] SfxSwingPimp;
	public AudioClip[] SfxSwingDemonFrenzy;
	public AudioClip[] SfxSwingGolem;
	public AudioClip[] SfxSwingTwins;
	public AudioClip[] SfxSwingTwinSpin;
	public AudioClip[] SfxSwingSnake;
	/// <summary>
	/// Single clips, each passed straight to PlaySFX by the handlers and dispatchers below.
	/// </summary>
	public AudioClip SfxBodyfallZombiDragon;
	public AudioClip SfxBreakCrate;
	public AudioClip SfxCollectible;
	public AudioClip SfxHitCrate;
	public AudioClip SfxSeerIdle;
	public AudioClip SfxImpactCptB3;
	public AudioClip SfxImpactChain;
	public AudioClip SfxImpactGrenade;
	public AudioClip SfxImpactSpawnStan;
	public AudioClip SfxImpactMolotov;
	public AudioClip SfxImpactSandGiant1;
	public AudioClip SfxImpactSycthe1;
	public AudioClip SfxImpactTankRound;
	public AudioClip SfxImpactZombiDemon;
	public AudioClip SfxImpactZombiDemon2;
	public AudioClip SfxImpactZombiImp;
	public AudioClip SfxImpactBurrowOut;
	public AudioClip SfxImpactCptSpawn;
	public AudioClip SfxImpactTwinSpawn1;
	public AudioClip SfxImpactTwinSpawn2;
	public AudioClip SfxImpactZomBull1;
	public AudioClip SfxCutsceneNextPage;
	public AudioClip SfxCrowdPanic;
	public AudioClip SfxCheer;
	public AudioClip SfxDeathCapt1;
	public AudioClip SfxDeathCapt2;
	public AudioClip SfxDeathHibiRocket;
	public AudioClip SfxDeathHibi;
	public AudioClip SfxDeathHibiUfo1;
	public AudioClip SfxDeathSeer;
	public AudioClip SfxDeathTwins1;
	public AudioClip SfxDeathTwins2;
	public AudioClip SfxDeathGnome;
	public AudioClip SfxDeathSandSkeleGiant;
	public AudioClip SfxDeathSandWitch;
	public AudioClip SfxDeathGnomeDoomSm;
	public AudioClip SfxDeathSandDoomSm;
	public AudioClip SfxDeathZombiDoomSm;
	public AudioClip SfxDeathGnomeDoomLrg;
	public AudioClip SfxDeathSandDoomLrg;
	public AudioClip SfxDeathZombiDoomLrg;
	public AudioClip SfxDeathSandGolem;
	public AudioClip SfxDeathZombiDemon;
	public AudioClip SfxDeathZombi;
	public AudioClip SfxDeathZomBull;
	public AudioClip SfxDeathZombiDemon2;
	public AudioClip SfxDeathZombiGiant;
	public AudioClip SfxAtkBombGnome;
	public AudioClip SfxAtkRangeGnome;
	public AudioClip SfxAtkRangeSandGolem;
	public AudioClip SfxAtkRangeZombiDragon;
	public AudioClip SfxAtkRangeZombiSquid;
	public AudioClip SfxAtkSeerStart;
	public AudioClip SfxAtkSeerEnd;
	public AudioClip SfxPickupHealth;
	public AudioClip SfxPickupExp;
	public AudioClip SfxSkillDeflectionShield;
	public AudioClip SfxSkillEnrage;
	public AudioClip SfxSkillFaceLaser;
	public AudioClip SfxSkillFaceLaser1;
	public AudioClip SfxSkillFlurry;
	public AudioClip SfxSkillHammerSlam;
	public AudioClip SfxSkillMechaHeli;
	public AudioClip SfxSkillShockwave;
	public AudioClip SfxSkillSpinAtk;
	public AudioClip SfxSkillOverload;
	public AudioClip SfxSkillWhirlwind;
	public AudioClip SfxSkillEnergyOrb;
	public AudioClip SfxSkillChaosVortex;
	public AudioClip SfxSkillChaosStrike;
	public AudioClip SfxSkillChaosWave;
	public AudioClip SfxSkillGnomeHeal;
	public AudioClip SfxSkillGnomeSummon;
	public AudioClip SfxSkillJumpAttack;
	public AudioClip SfxSkillQuickSand;
	public AudioClip SfxSkillWaveSlam;
	public AudioClip SfxSkillVault;
	public AudioClip SfxSkillHibiEnergyWhip;
	public AudioClip SfxSkillHibiEnergyBlast;
	public AudioClip SfxSkillHibiSummon;
	public AudioClip SfxSkillHibiForcefield;
	public AudioClip SfxSkillHibiLaserCircle;
	public AudioClip SfxSkillSandOrb;
	public AudioClip SfxSkillSandSlow;
	public AudioClip SfxSkillSandHeal;
	public AudioClip SfxSkillSandSummon;
	public AudioClip SfxSkillThugSummon;
	public AudioClip SfxSkillUppercut;
	public AudioClip SfxSkillZombiBasic;
	public AudioClip SfxSkillZombiBHole1;
	public AudioClip SfxSkillZombiBHole2;
	public AudioClip SfxSkillZomBullHeal;
	public AudioClip SfxSkillZomBullHeal2;
	public AudioClip SfxSkillZombiRain;
	public AudioClip SfxSkillZombiRain2;
	public AudioClip SfxSkillZombiFist;
	public AudioClip SfxSkillZombiShadow1;
	public AudioClip SfxSkillZombiShadow2;
	public AudioClip SfxSkillZombiSummon;
	public AudioClip SfxSkillZombiLtHeal;
	public AudioClip SfxSkillZombiLtAtk;
	public AudioClip SfxSkillZombiLtSummon;  
	public AudioClip SfxSkillZombiTrans1;
	public AudioClip SfxSkillZombiTrans2;
	public AudioClip SfxSkillSquashVortex;
	public AudioClip SfxSkillSquashAtk1; 
	public AudioClip SfxSandPillars;
	public AudioClip SfxSandTeleport;
	public AudioClip SfxSpawnBrute1;
	public AudioClip SfxSpawnGolem1;
	public AudioClip SfxSpawnHibiUfo;
	public AudioClip SfxFleeHibiUfo;
	public AudioClip SfxSpawnMechaGnome1;
	public AudioClip SfxSpawnSand;
	public AudioClip SfxSpawnSandDog;
	public AudioClip SfxSpawnZombiDragon1;
	public AudioClip SfxSpawnZombiDragon2;
	public AudioClip SfxSpawnZombiImp;
	public AudioClip SfxSpawnCaptWhoosh;
	public AudioClip SfxSpawnTwins1;
	public AudioClip SfxSpawnTwins2;
	public AudioClip SfxSpawnSeer1;
	public AudioClip SfxSpawnSeer2;
	public AudioClip SfxSwingChainFinish;
	public AudioClip SfxSwingGiantSkeleB1;
	public AudioClip SfxSwingGiantSkeleB2;
	public AudioClip SfxSwingGiantSkeleB3;
	public AudioClip SfxSwingGiantSkeleB4;
	public AudioClip SfxSwingHibiThrow;
	public AudioClip SfxSwingZombiScythe1;
	public AudioClip SfxSwingMolotov;
	public AudioClip SfxSwingThugKnife;
	public AudioClip SfxSwingStanRope;
	public AudioClip SfxSwingZombiDemon;
	public AudioClip SfxSwingMechaGnome;
	public AudioClip SfxProjectileGolem;
	public AudioClip SfxTransSteamhammer;
	public AudioClip SfxTankMove;
	public AudioClip SfxVictorySteamhammer;
	public AudioClip SfxVictorySeer;
	public AudioClip SfxVictoryTwins1;
	public AudioClip SfxVictoryTwins2;
	/// <summary>
	/// UI clips. Most are played on the UI channel type by the OnUi methods, and a few use the SFX
	/// channel type instead.
	/// </summary>
	public AudioClip UiAlert;
	public AudioClip UiConfirm;
	public AudioClip UiDeny;
	public AudioClip UiBack;
	public AudioClip UiChallenge;
	public AudioClip UiEnergyUse;
	public AudioClip UiPurchase;
	public AudioClip UiRecharge;
	public AudioClip UiRecapOrbs;
	public AudioClip UiRescue;
	public AudioClip UiRespawn;
	public AudioClip UiShield;
	public AudioClip UiTimer;
	public AudioClip UiTutorial;
	public AudioClip UiTweenIn;
	public AudioClip UiTweenOut;
	public AudioClip UiUnlockLevel;
	public AudioClip UiUnlockSkill;
	public AudioClip UiUnlockUpgrade;
	public AudioClip UiUpgradeFinish;
	public AudioClip[] VoAttackGolem;
	public AudioClip[] VoAtkBomber;
	public AudioClip[] VoAtkZomBull;
	public AudioClip[] VoAtkZomBullSnort;
	public AudioClip VoSpawnGolem;
	public AudioClip[] VoSpawnGnome;
	public AudioClip VoHurtSandwitch;
	public AudioClip VoHurtZombi;
	public AudioClip VoLaughSandwitch;
	public AudioClip VoLaughZombi;
	public AudioClip VoLaughHibi;
	/// <summary>
	/// Where they are used, these arrays go to PlayVO whole. The exceptions are VoStanBoss, indexed
	/// by the player's hero, and VoStanPurchase, indexed by the caller.
	/// </summary>
	public AudioClip[] VoStanGameStart;
	public AudioClip[] VoStanStatsUp;
	public AudioClip[] VoStanHeroUnlock;
	public AudioClip[] VoStanSkillUnlock;
	public AudioClip[] VoStanMissionBrief;
	public AudioClip[] VoStanMissionWin;
	public AudioClip[] VoStanMissionFail;
	public AudioClip[] VoStanRandomKill;
	public AudioClip[] VoStanCollect;
	public AudioClip[] VoStanOpening;
	public AudioClip[] VoStanVIPMission;									// Destructibles
	public AudioClip[] VoStanVIPHurt;
	public AudioClip[] VoStanStoryVO;
	public AudioClip[] VoStanDestruction;
	public AudioClip[] VoStanRescue;										// Clear the area
	public AudioClip[] VoStanCollection;									// Collectibes
	public AudioClip[] VoStanWaves;											// Waves
	public AudioClip[] VoStanClearArea;
	public AudioClip[] VoStanBoss;
	public AudioClip[] VoStanPurchase;
	
	public AudioClip MusicStingWin;
	public AudioClip MusicStingFail;
	/// <summary>
	/// Needs at least two clips: PlayLevelMusic uses index 1 for Stan Lee missions and index 0
	/// otherwise.
	/// </summary>
	public AudioClip[] MusicLevel1;
	public AudioClip MusicTitle;
	public AudioClip VoExcelsior;
	public AudioClip VoJoinFight;
	public AudioClip VoPickHero;
	
	/// <summary>
	/// Non-null only while the low-health heartbeat runs. HandleLowHealthLpFilter creates it lazily
	/// and nulls it on release.
	/// </summary>
	private MixedAudioSource heatBeatLoop;
	public AudioClip LoopHeartBeat;
	
	/// <summary>
	/// Channel reserved once in Start and kept for the object's lifetime. The skill handlers only
	/// Play and Stop it, so its clip and loop settings must stay in place.
	/// </summary>
	private MixedAudioSource SeerBasicAtkLoop;
	public AudioClip LoopSeerBasicAtk;

	/// <summary>
	/// Non-null while a stun loop is active, so StunStart reuses it instead of starting a second
	/// loop.
	/// </summary>
	private MixedAudioSource stunLoop;
	public AudioClip LoopStun;
	

	#endregion
	

	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static SfxLibrary Instance
	{
		get
		{
			return m_instance;
		}
	}


	/// <summary>
	/// Write-only switch for the low-health effect; OnGamePlayStart sets the same flag.
	/// </summary>
	public bool GameplayOn
	{
		set
		{
			this.isGameplayOn = value;
		}
	}


	public string HotspotId
	{
		get
		{
			return HotspotName;
		}
		set
		{
			HotspotName = value;
		}
	}


	// Called when the script instance is being loaded.
	private void Awake()
	{
		// Singleton: make sure there's only one instance
		if (m_instance == null)
			m_instance = this;
		// This runs even on an instance that did not become the singleton, so every instance gets
		// its own AudioMgr reference.
		aManager = this.gameObject.GetComponent<AudioMgr>();
	}
	
	// Use this for initialization
	private void Start()
	{
		// Relies on Awake having set aManager. Takes a free SFX channel through
		// FindFreeChannelReverseOrder and sets it up as a quiet loop; the clip only starts in
		// HandleOnActivateSkill.
		SeerBasicAtkLoop = aManager.FindFreeChannelReverseOrder(MixedAudioSource.ChannelType.SFX);
		SeerBasicAtkLoop.aSource.clip = LoopSeerBasicAtk;
		SeerBasicAtkLoop.aSource.loop = true;
		SeerBasicAtkLoop.aSource.volume = 0.1f;
	}
	
	private void OnEnable()
	{
		// Every handler added here is removed in the matching OnDisable list. The events are
		// static, so a handler added without its removal would keep this object subscribed after
		// it is disabled or destroyed.
		AchievementManager.OnAchievementComplete += HandleOnAchievementComplete;
		GameplayManager.GameplayManagerReadyEvent += OnGamePlayStart;
		GameplayManager.OnGameplayContinue += OnGamePlayContinue;
		Skill.SkillActivatedEvent += HandleOnActivateSkill;
		Character.OnCharacterApplyDamage += HandleOnCharacterApplyDamage;
		Character.OnSndCharacterDeath += HandleOnSndCharacterDeath;
		Character.OnSndDeathEffect += HandleOnSndDeathEffect;
		Character.OnCharacterInitialized += OnSpawnCharacter;
		Character.ShieldCollect += OnShieldCollect;
		CivilianRescueTrigger.OnCivilianRescueTrigger += HandleOnCivilianRescueTrigger;
		ConfirmHeroRecruitmentPanel.OnConfirmRecruitment += OnRecruitHero;
		ExperienceOrb.OnSndExperienceCollected += OnExperienceOrbCollected;
		HealthOrb.OnSndHealthCollected += OnHealthOrbCollected;
		MissionManager.OnPrimaryObjectiveComplete += OnMissionSuccess;
		MissionManager.OnPrimaryObjectiveFail += OnMissionFail;
		MissionManager.OnSecondaryObjectiveComplete += OnSecondaryObjectiveSuccess;
		SkillSelectionButton.OnSkillSelectionButtonDropped += OnSkillUiDrop;
		StatRequirementListItem.OnStatRequirementListItemPressed += OnStatRequirePopup;
		UpgradeManager.OnUpgradeFinishedEvent += OnTimerUiUpgradeFinish;
	}
	
	
	private void OnDisable()
	{
		AchievementManager.OnAchievementComplete -= HandleOnAchievementComplete;
		GameplayManager.GameplayManagerReadyEvent -= OnGamePlayStart;
		GameplayManager.OnGameplayContinue -= OnGamePlayContinue;
		Skill.SkillActivatedEvent -= HandleOnActivateSkill;
		Character.OnCharacterApplyDamage -= HandleOnCharacterApplyDamage;
		Character.OnSndCharacterDeath -= HandleOnSndCharacterDeath;
		Character.OnSndDeathEffect -= HandleOnSndDeathEffect;
		Character.OnCharacterInitialized -= OnSpawnCharacter;
		Character.ShieldCollect -= OnShieldCollect;
		CivilianRescueTrigger.OnCivilianRescueTrigger -= HandleOnCivilianRescueTrigger;
		ConfirmHeroRecruitmentPanel.OnConfirmRecruitment -= OnRecruitHero;
		ExperienceOrb.OnSndExperienceCollected -= OnExperienceOrbCollected;
		HealthOrb.OnSndHealthCollected -= OnHealthOrbCollected;
		MissionManager.OnPrimaryObjectiveComplete -= OnMissionSuccess;
		MissionManager.OnPrimaryObjectiveFail -= OnMissionFail;
		MissionManager.OnSecondaryObjectiveComplete -= OnSecondaryObjectiveSuccess;
		SkillSelectionButton.OnSkillSelectionButtonDropped -= OnSkillUiDrop;
		StatRequirementListItem.OnStatRequirementListItemPressed -= OnStatRequirePopup;
		UpgradeManager.OnUpgradeFinishedEvent -= OnTimerUiUpgradeFinish;
	}
	
	
	
	
	//Setup game start level
	private void OnGamePlayStart(GameplayManager gameplayManager)
	{
		// Music starts first and does not depend on the listener lookup below.
		PlayLevelMusic(gameplayManager);
		isGameplayOn = true;
		// Finds the listener by GameObject name and parents it to the player at zero offset, so
		// positional sounds are heard from the player. If no object has that name, the method
		// returns here and skips the ambient hookup, the mission brief and the kill and collect
		// counters for this mission.
		GameObject aListener = GameObject.Find("AudioListener");
		if (aListener == null) return;
		aListener.transform.parent = gameplayManager.PlayerCharacter.transform;
		aListener.transform.localPosition = new Vector3(0,0,0);
		
		// The AmbientSound object is registered with AudioMgr. CleanupEndMission later pauses and
		// removes Ambient sources.
		if(GameObject.Find("AmbientSound") != null){
			aManager.AddAudioSourceToMixer(GameObject.Find("AmbientSound"), true);
		}
		
		// Invoke finds the method by its name string, so renaming VoMissionBrief breaks this
		// without a compile error. The brief plays one second after start.
		Invoke ("VoMissionBrief" , 1.0f);
		
		// Enemy counts and both thresholds must be reset before the first death or pickup event.
		// Otherwise VoRandomKill and OnCollectibleCollected compare against the previous mission's
		// values.
		SetupVoRandomKill(MissionManager.Instance.Mission.PrimaryObjective);
		VOKILLPERECENT = 0.25f;
		VOCOLLECTPERECT = 0.25f;
		// Only Collect objectives reset the collectible counters; other objective types leave them
		// as they were.
		if(MissionManager.Instance.Mission.PrimaryObjective.Type == ObjectiveType.Collect)
		{
			// The primary objective must carry a Collect component, whose NumObjectsToCollect
			// becomes the total.
			SetupVoOnCollectible(MissionManager.Instance.Mission.PrimaryObjective.GetComponent<Collect>());
		}
	}
	
	
	//Setup game start level
	private void OnGamePlayContinue( GameplayManager gameplayManager )
	{
		// A continue only restarts the music; the listener, ambient sound and voice counters from
		// the original start stay as they are.
		PlayLevelMusic(gameplayManager);
	}
	
	//Setup and play level music accordingly
	private void PlayLevelMusic( GameplayManager gameplayManager )
	{
		// Music stops even when no mission is selected, which leaves silence in that case.
		aManager.StopMusic();
		if (MissionTracker.Instance.SelectedMission == null)
			return;
		if( MissionTracker.Instance.SelectedMission.MissionDataForCharacter.IsStanLeeMission)
		{
			// Looping level track at 0.4 volume.
			aManager.PlayMusic(MusicLevel1[1], 0.4f, true);
		}else{
			aManager.PlayMusic(MusicLevel1[0], 0.4f, true);
		}
	}
	
	/// <summary>
	/// Stops the current music, then loops the title track at half volume. OnMissionSuccess also
	/// invokes this by name 3 seconds after a win.
	/// </summary>
	public void PlayTitleMusic()
	{
		aManager.StopMusic();
		aManager.PlayMusic(MusicTitle, 0.5f, true);
	}

	
	
	/* Skill SFX Group Starts Here ================================================================================================ */
	
	// StatusEffect SFX enacted when a skill is activated and the effect is super imposed on a player.
	private void HandleOnActivateSkill(Skill skill,float rechargeTime)
	{
		// Subscribed to Skill.SkillActivatedEvent. Only the Seer basic attack has a sound here: it
		// starts the reserved loop and plays a one-shot start clip.
		switch( skill.SkillName)
		{
			// Attacking Ulti,Attacking Ulti,Attacking Ulti,Attacking Ulti,Attacking Ulti
			case "SeerBasicAttack":
				// Starts the channel reserved in Start. The loop keeps running until
				// HandleDeactivateSkill or CleanupEndMission stops it.
				SeerBasicAtkLoop.aSource.Play();
				aManager.PlaySFX(SfxAtkSeerStart, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;

			default:
				break;
		}
	}
	
	// SFX stopped when a skill deactivates, usually used for stopping certain loops which were previously spawned.
	public void HandleDeactivateSkill( Skill finishedSkill )
	{
		// Counterpart to HandleOnActivateSkill. OnEnable does not attach it, so it runs only when
		// called directly.
		switch( finishedSkill.SkillName )
		{
			// Attacking Ulti,Attacking Ulti,Attacking Ulti,Attacking Ulti,Attacking Ulti
			case "SeerBasicAttack":
				SeerBasicAtkLoop.aSource.Stop();
				aManager.PlaySFX(SfxAtkSeerEnd, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;

			default:
				break;
		}
	}
	
	// SFX to be returned once future noted status has been lifted
	public void HandleOnEffectEnded( CharacterEffect.EffectType effect ){
		// Only Invisible has a sound: the second StanWatch clip, which pairs with index 0 played
		// on StanWatchOn in SfxSkill. Other effects play nothing.
		switch( effect )
		{
			case CharacterEffect.EffectType.Invisible:
				aManager.PlaySFX(SfxSkillStanWatch[1], MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
		}
	}
	
	
	
	
	
	/* Skill SFX Group Ends Here ================================================================================================== */
	
	
	
	
	
	/* Character Events SFX Group Starts Here ===================================================================================== */
	//Hit target react to are sounds
	private void HandleOnCharacterApplyDamage( Character character, int amount, AttackProperties atkType)
	{
		// Damage without a skill plays nothing, including the crate and VIP-hurt reactions below.
		if (atkType.SkillUsed == null)
		{
			return;
		}
		// Two independent switches run. Every skill hit plays one hit sound, and the target's
		// class can add a second, so a crate hit plays both the basic hit and the crate hit.
		switch (atkType.SkillUsed.SkillName)
		{
			case "SeerBasicAttack":
				aManager.PlaySFX(SfxHitSeerBasic, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			default :
				aManager.PlaySFX(SfxHitBasic, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
		}
		switch (character.CharacterClass)
		{
			case CharacterManager.Characters.GenericDestructible:
				aManager.PlaySFX(SfxHitCrate, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case CharacterManager.Characters.StanLee:
				// The VIP hurt line plays at most once per 3 seconds. The flag blocks repeats
				// until OnStanHurtVoCanPlay, invoked by name, clears it.
				if (!isStanHurt)
				{
					aManager.PlayVO(VoStanVIPHurt, 1.0f, false, true);
					isStanHurt = true;
					Invoke("OnStanHurtVoCanPlay", 3.0f);
				}
				break;
		}
	}

	// Death collection SFX
	// Character die sound pairing
	
	private void HandleOnSndCharacterDeath( Character character )
	{
		// Only the dying character's class picks the sound. Classes without a case are silent, but
		// every death still reaches VoRandomKill after the switch.
		switch( character.CharacterClass )
		{
			// Assassin Gnome
			case CharacterManager.Characters.BomberGnome:
				// The bomber gnome's death reuses the bomb attack clip.
				aManager.PlaySFX(SfxAtkBombGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Lobber Gnome	
			case CharacterManager.Characters.LobberGnome:
				aManager.PlaySFX(SfxDeathGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Mage Gnome
			case CharacterManager.Characters.MageGnome:
				aManager.PlaySFX(SfxDeathGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Lt Gnome
			case CharacterManager.Characters.LieutenantGnome:
				aManager.PlaySFX(SfxDeathGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Mecha Gnome
			case CharacterManager.Characters.MechaGnome:
				aManager.PlaySFX(SfxDeathMechaGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Small Mecha Gnome	
			case CharacterManager.Characters.MechaGnomeSmall:
				aManager.PlaySFX(SfxDeathMechaGnome, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			// Melee Gnome	
			case CharacterManager.Characters.MeleeGnome:
				aManager.PlaySFX(SfxDeathThug, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Mummy	
			case CharacterManager.Characters.SandMummy:
				aManager.PlaySFX(SfxDeathMummy, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// StreetThug	
			case CharacterManager.Characters.StreetThug:
				aManager.PlaySFX(SfxDeathThug, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Beetle
			case CharacterManager.Characters.SandBeetle:
				aManager.PlaySFX(SfxSandBeet, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Caster
			case CharacterManager.Characters.SandCaster:
				aManager.PlaySFX(SfxDeathSandBird, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Lt
			case CharacterManager.Characters.SandLieutenant:
				aManager.PlaySFX(SfxDeathSandDog, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Skeleton
			case CharacterManager.Characters.SandSkeleton:
				aManager.PlaySFX(SfxSandSkele, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Skeleton Giant
			case CharacterManager.Characters.SandSkeletonGiant:
				aManager.PlaySFX(SfxDeathSandSkeleGiant, MixedAudioSource.ChannelType.SFX, 0.7f, false);
				break;
			// Sand Golem Die Sound
			case CharacterManager.Characters.SandGolem:
				aManager.PlaySFX(SfxDeathSandGolem, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Sand Wurm
			case CharacterManager.Characters.SandWurm:
				aManager.PlaySFX(SfxDeathSandSnake, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			// Sand Wurm Mega
			case CharacterManager.Characters.SandWurmGiant:
				aManager.PlaySFX(SfxDeathSandWurm, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Doomsday Device Gnome Small
			case CharacterManager.Characters.SmallGnomeDoomsdayDevice:
				aManager.PlaySFX(SfxDeathGnomeDoomSm, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Doomsday Device Sand Small
			case CharacterManager.Characters.SmallSandDoomsdayDevice:
				aManager.PlaySFX(SfxDeathSandDoomSm, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Doomsday Device Zombi Small
			case CharacterManager.Characters.SmallZombiDoomsdayDevice:
				aManager.PlaySFX(SfxDeathZombiDoomSm, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Stone Statue
			case CharacterManager.Characters.StatueDestructible:
				aManager.PlaySFX(SfxImpactStone, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Thug Brute
			case CharacterManager.Characters.StreetThugBrute:
				aManager.PlaySFX(SfxDeathBrute, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Thug Brute Chain
			case CharacterManager.Characters.StreetThugBruteChain:
				aManager.PlaySFX(SfxDeathBrute, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Thug Molotov
			case CharacterManager.Characters.StreetThugMolotov:
				aManager.PlaySFX(SfxDeathThug, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Thug Knife
			case CharacterManager.Characters.StreetThugKnife:
				aManager.PlaySFX(SfxDeathThug, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Thug Pimp	
			case CharacterManager.Characters.StreetThugLieutenant:
				aManager.PlaySFX(SfxDeathPimp, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Tank Gnome	
			case CharacterManager.Characters.TankGnome:
				aManager.PlaySFX(SfxDeathTankGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Zombi Squid
			case CharacterManager.Characters.ZombiSquid:
				aManager.PlaySFX(SfxDeathZomSquid, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			// Zombi Dragon
			case CharacterManager.Characters.ZombiDragon:
				aManager.PlaySFX(SfxDeathZomDragon, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;	
			// Zombi Demon 	
			case CharacterManager.Characters.ZombiDemon:
				aManager.PlaySFX(SfxDeathZombiDemon, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// Zombi Imp	
			case CharacterManager.Characters.ZombiImp:
				aManager.PlaySFX(SfxDeathZomImp, MixedAudioSource.ChannelType.SFX, 0.1f, false);
				break;
			// Zombi Mega Imp
			case CharacterManager.Characters.ZombiImpGiant:
				aManager.PlaySFX(SfxDeathZombiGiant, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			// Zombi Lt	
			case CharacterManager.Characters.ZombiLieutenant:
				aManager.PlaySFX(SfxDeathZomLt, MixedAudioSource.ChannelType.SFX, 0.7f, false);
				break;
			// Zombi Scythe
			case CharacterManager.Characters.ZombiScythe:
				aManager.PlaySFX(SfxDeathZomScythe, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			// Zomi Squash	
			case CharacterManager.Characters.ZombiTransformation:
				aManager.PlaySFX(SfxDeathZomBull, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			// Generic Destructables
			case CharacterManager.Characters.GenericDestructible:
				// A destructible with no death effect prefab gets the crate break. Otherwise the
				// prefab's name picks the sound, and PillarExplode is the only special name.
				if( character.CurrentDeath.EffectPrefab == null )
				{
					aManager.PlaySFX(SfxBreakCrate, MixedAudioSource.ChannelType.SFX, 0.4f, false);
					break;
				}
				switch( character.CurrentDeath.EffectPrefab.name )
				{
					case "PillarExplode":
						aManager.PlaySFX(SfxImpactStone, MixedAudioSource.ChannelType.SFX, 0.2f, false);
						break;
					default:
						aManager.PlaySFX(SfxBreakCrate, MixedAudioSource.ChannelType.SFX, 0.4f, false);
						break;
				}
				break;
			default:
				break;
		}
		// Runs for every class, including those with no death sound; VoRandomKill filters out
		// destructibles itself.
		VoRandomKill(character);
	}
	// Death SFX, currently only ghost expulsion
	// Character die sound pairing
	private void HandleOnSndDeathEffect( Character character )
	{
		// Holograms skip the class switch and always play the hologram death sound. For real
		// characters, classes without a case are silent.
		if( character.IsHologram == false )
		{
			switch( character.CharacterClass )
			{
				// Assassin Gnome
				case CharacterManager.Characters.AssassinGnome:
					aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Hibi
				case CharacterManager.Characters.LordHibiculus:
					aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Lobber Gnome
				case CharacterManager.Characters.LobberGnome:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Mage Gnome
				case CharacterManager.Characters.MageGnome:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Mayor
				case CharacterManager.Characters.Mayor:
					aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Melee Gnome	
				case CharacterManager.Characters.MeleeGnome:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Sand Beetle
				case CharacterManager.Characters.SandBeetle:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Sand Golem Die Sound
				case CharacterManager.Characters.SandGolem:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Sand Skeleton
				case CharacterManager.Characters.SandSkeleton:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Sand Wurm
				case CharacterManager.Characters.SandWurm:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Sand Witch
				case CharacterManager.Characters.SandWitch:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Street Thug	
				case CharacterManager.Characters.StreetThug:
					aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Street Thug Molotov
				case CharacterManager.Characters.StreetThugMolotov:
					aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				// Zombi	
				case CharacterManager.Characters.Zombi:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiDemon:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiDragon:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiImp:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiScythe:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiSquid:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiImpGiant:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiLieutenant:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiWeakener:
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.3f, false);
					break;
				case CharacterManager.Characters.ZombiTransformation:
					// The transformation's ghost expulsion plays louder than the others, at 0.7
					// against 0.3.
					aManager.PlaySFX(SfxExpelGhost, MixedAudioSource.ChannelType.SFX, 0.7f, false);
					break;
				default:
					
					break;
			}
		}
		else
		{
			aManager.PlaySFX(SfxDeathHolo, MixedAudioSource.ChannelType.SFX, 0.2f, false);
		}
	}
	
	
	public void StunStart()
	{
		// Repeated calls reuse one loop, but each call queues its own StunEnd. The loop therefore
		// stops 5 seconds after the earliest pending call, not the latest.
		if (stunLoop == null)
		{
			stunLoop = aManager.PlaySFX(LoopStun, MixedAudioSource.ChannelType.SFX, 0.1f, true);
		}
		Invoke("StunEnd", 5.0f);
	}
	
	public void StunEnd()
	{
		// Returns the channel to its defaults and clears the field, so the next StunStart creates
		// a fresh loop. When no stun is active, ReleaseLoopAudioSource returns on null and nothing
		// happens.
		ReleaseLoopAudioSource(stunLoop);
		stunLoop = null;
	}
	
	
	/* Character Events SFX Group Ends Here ======================================================================================== */

	/* Animation event SFX Group Starts Here ======================================================================================= */
	
	/* ANIMATION Falls SFX group ===============================================  |
	 * SND BodyFallZDD */
	public void SfxBodyFall( string soundName )
	{
		// CaptSpawnImpact layers two clips at once; every other key plays a single clip.
		switch( soundName )
		{
			case "ZombiDragonFall":
				aManager.PlaySFX(SfxBodyfallZombiDragon, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "ZombiDemonDie2":
				aManager.PlaySFX(SfxDeathZombiDemon2, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "CaptSpawnImpact":
				aManager.PlaySFX(SfxImpactCptSpawn, MixedAudioSource.ChannelType.SFX, 0.8f, false);
				aManager.PlaySFX(SfxImpactStone, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "CaptDeath1":
				aManager.PlaySFX(SfxDeathCapt1, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "CaptDeath2":
				aManager.PlaySFX(SfxDeathCapt2, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "CaptSeer":
				aManager.PlaySFX(SfxDeathSeer, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "CaptTwins1":
				aManager.PlaySFX(SfxDeathTwins1, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "CaptTwins2":
				aManager.PlaySFX(SfxDeathTwins2, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			default:
				break;
			
		}	
	}
	
	
	/* ANIMATION Direct Combo Swing SFX group ========================================================================  |
	 * SND_ComboSwingBrute, SND_ComboSwingChain, SND_ComboSwingCpt, SND_ComboSwingIdleCpt,
	 * SND_ComboSwingLob, SND_ComboSwingMummy, SND_ComboSwingPimp, SND_ComboSwingDemonFrenzy, SND_ComboSwingGolem,
	 * SND_ComboSwingTwins, SND_ComboSwingSnake */
	public void SfxComboSwing( string attackName )
	{
		// Each key maps to one clip and volume. Numbered keys read fixed array positions, so
		// SfxSwingCpt, SfxSwingIdleCpt and SfxSwingTwins need at least three clips and
		// SfxSwingGolem two.
		switch( attackName )
		{
			case "BruteSwing":
				aManager.PlaySFX(SfxSwingBrute, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ChainSwing":
				aManager.PlaySFX(SfxSwingChain, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ChainFinish":
				aManager.PlaySFX(SfxSwingChainFinish, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamHammerB1":
				aManager.PlaySFX(SfxSwingCpt[0], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamHammerB2":
				aManager.PlaySFX(SfxSwingCpt[1], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamHammerB3":
				aManager.PlaySFX(SfxSwingCpt[2], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamIdle1":
				aManager.PlaySFX(SfxSwingIdleCpt[0], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamIdle2":
				aManager.PlaySFX(SfxSwingIdleCpt[1], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CptSteamIdle3":
				aManager.PlaySFX(SfxSwingIdleCpt[2], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "GiantSkeleB1":
				aManager.PlaySFX(SfxSwingGiantSkeleB1, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "GiantSkeleB2":
				aManager.PlaySFX(SfxSwingGiantSkeleB2, MixedAudioSource.ChannelType.SFX, 0.6f, false);;
				break;
			case "GiantSkeleB3":
				aManager.PlaySFX(SfxSwingGiantSkeleB3, MixedAudioSource.ChannelType.SFX, 0.3f, false);;
				break;
			case "GiantSkeleB4":
				aManager.PlaySFX(SfxSwingGiantSkeleB4, MixedAudioSource.ChannelType.SFX, 0.3f, false);;
				break;
			case "MechaGnome":
				aManager.PlaySFX(SfxSwingMechaGnome, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "MechaHeli":
				aManager.PlaySFX(SfxSkillMechaHeli, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "MolotovThrow":
				aManager.PlaySFX(SfxSwingMolotov, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "Mummy":
				// Play 50% of the time
				if (UnityEngine.Random.Range(1, 100) > 50) {
					aManager.PlaySFX(SfxSwingMummy, MixedAudioSource.ChannelType.SFX, 0.3f, false);;
				}
				break;
			case "PimpSlap":
				aManager.PlaySFX(SfxSwingPimp, MixedAudioSource.ChannelType.SFX, 0.5f, false);;
				break;
			case "ThugKnife":
				aManager.PlaySFX(SfxSwingThugKnife, MixedAudioSource.ChannelType.SFX, 0.3f, false);;
				break;
			case "TwinsB1":
				aManager.PlaySFX(SfxSwingTwins[0], MixedAudioSource.ChannelType.SFX, 0.15f, false);;
				break;
			case "TwinsB2":
				aManager.PlaySFX(SfxSwingTwins[1], MixedAudioSource.ChannelType.SFX, 0.15f, false);;
				break;
			case "TwinsB3":
				aManager.PlaySFX(SfxSwingTwins[2], MixedAudioSource.ChannelType.SFX, 0.2f, false);;
				break;
			case "SandGolemB1":
				aManager.PlaySFX(SfxSwingGolem[0], MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "SandGolemB2":
				aManager.PlaySFX(SfxSwingGolem[1], MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "SandSnakeStrike":
				aManager.PlaySFX(SfxSwingSnake, MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "SeerIdle":
				aManager.PlaySFX(SfxSeerIdle, MixedAudioSource.ChannelType.SFX, 0.1f, false);;
				break;
			case "StanRopeSpawn":
				aManager.PlaySFX(SfxSwingStanRope, MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "ZombiDemonB1":
				aManager.PlaySFX(SfxSwingZombiDemon, MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "ZombiDemonFrenzy":
				aManager.PlaySFX(SfxSwingDemonFrenzy, MixedAudioSource.ChannelType.SFX, 0.4f, false);;
				break;
			case "ZombiScythe":
				aManager.PlaySFX(SfxSwingZombiScythe1, MixedAudioSource.ChannelType.SFX, 0.15f, false);;
				break;
			case "HibiThrowBomb":
				aManager.PlaySFX(SfxSwingHibiThrow, MixedAudioSource.ChannelType.SFX, 0.7f, false);;
				break;
			default:
				break;
		}
	}

	/* ANIMATION Combo Impact SFX group ========================================================================  |
	 * 
	 * SND_ComboImpactChain, SND_ComboImpactCptB3, SND_ComboImpactGnome, SND_ComboImpactMechaGnome,
	 * SND_ComboImpactMolotov, SND_ComboImpactMummy, SND_ComboImpactGolem, SND_ComboImpactSandGiant,
	 * SND_ComboImpactScythe, SND_ComboImpactTankGnome, SND_ComboImpactThug, SND_ComboImpactThugPimp
	 * SND_ComboImpactZombiDemon, SND_ComboImpactZombiDestroyer, SND_ComboImpactZombiImp
	 * SND_ComboImpactDdSand, SND_ComboImpactDdZombi, SND_ComboImpactDdGnome*/
	public void SfxComboImpact( string impactName )
	{
		// Uses the same exact-key scheme as the swing dispatcher. SfxImpactMechaGnome needs at
		// least two clips for these keys.
		switch( impactName )
		{
			case "ChainImpact":
				aManager.PlaySFX(SfxImpactChain, MixedAudioSource.ChannelType.SFX, 0.7f, false);
				break;
			case "CptSteamHammerB3":
				aManager.PlaySFX(SfxImpactCptB3, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "GnomeBombExplo":
				aManager.PlaySFX(SfxAtkBombGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "GolemGroundHit1":
				aManager.PlaySFX(SfxImpactGolem[0], MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "GolemGroundHit2":
				aManager.PlaySFX(SfxImpactGolem[0], MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "MechaGroundHit1":
				aManager.PlaySFX(SfxImpactMechaGnome[0], MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "MechaGroundHit2":
				aManager.PlaySFX(SfxImpactMechaGnome[1], MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "SandSnakeBurrow":
				aManager.PlaySFX(SfxImpactBurrowSnake, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "SandSnakeOut":
				aManager.PlaySFX(SfxImpactBurrowOut, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SandGiantImpact":
				aManager.PlaySFX(SfxImpactSandGiant1, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "ZombiImpGiant":
				aManager.PlaySFX(SfxImpactZombiImp, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "ZombiDemonHit1":
				aManager.PlaySFX(SfxImpactZombiDemon, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "ZombiDemonHit2":
				aManager.PlaySFX(SfxImpactZombiDemon2, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "ZombiScythe":
				aManager.PlaySFX(SfxImpactSycthe1, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			// The three Doomsday keys play the large death clips at full volume; the small ones
			// play from the death handler.
			case "DoomsdaySand":
				aManager.PlaySFX(SfxDeathSandDoomLrg, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			case "DoomsdayZombi":
				aManager.PlaySFX(SfxDeathZombiDoomLrg, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			case "DoomsdayGnome":
				aManager.PlaySFX(SfxDeathGnomeDoomLrg, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			case "StanSpawn":
				aManager.PlaySFX(SfxImpactSpawnStan, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			case "ZomBull1":
				aManager.PlaySFX(SfxImpactZomBull1, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			default:
				break;
		}
	}
	
	/* ANIMATION Footstep SFX group ========================================================================  |
	 * SND_Footstep_CptSteamHammer, SND_Footstep_Twins, SND_Footstep_Golem,
	 * SND_Footstep_Brute, SND_Footstep_Chain, SND_Footstep_ZombiBull*/
	public void SfxFootstep( string footName )
	{
		// Footstep keys pass the whole clip array to PlaySFX, so which element sounds is up to
		// AudioMgr.
		switch( footName)
		{
		case "CptSteamHammer":
			aManager.PlaySFX(SfxFootCpt, MixedAudioSource.ChannelType.SFX, 0.2f, false);
			break;
		case "Twins":
			aManager.PlaySFX(SfxFootTwins, MixedAudioSource.ChannelType.SFX, 0.4f, false);
			break;
		case "Golem":
			aManager.PlaySFX(SfxFootGolem, MixedAudioSource.ChannelType.SFX, 0.3f, false);
			break;
		case "Brute":
			aManager.PlaySFX(SfxFootBrute, MixedAudioSource.ChannelType.SFX, 0.3f, false);
			break;
		case "Chain":
			aManager.PlaySFX(SfxFootChain, MixedAudioSource.ChannelType.SFX, 0.3f, false);
			break;
		case "ZomBull":
			aManager.PlaySFX(SfxFootZomBull, MixedAudioSource.ChannelType.SFX, 0.6f, false);
			break;
		default:
			break;
		}
	}
	
	/* ANIMATION Skill casting SFX group ========================================================================  |
	 * SND_SkillSteamHammerSlam, SND_SkillSteamHammerShockwave, SND_SkillSteamHammerOverload,
	 * SND_SkillSteamHammerEnrage, SND_SkillSteamHammerWhirlwind, SND_SkillSteamHammerUppercut,
	 * SND_SkillEnergyOrb, SND_SkillChaosVortex, SND_SkillChaosDischarge, SND_SkillDefShield
	 * SND_SkillEflurry, SND_SkillJumpKnockback, SND_SkillThugSummon, SND_SkillSpinAttack
	 * SND_SkillChaosShot, SND_SkillJumpAttack, SND_SkillSandOrb, SND_SkillQuickSand, SND_SkillSlow
	 * SND_SkillHeal, SND_SkillSummon, SND_SkillSandPillars, SND_SkillTelePhase, SND_SkillSandSpikes
	 * SND_SkillSandFist, SND_SkillBasicAtkZombi, SND_SkillBlackHole, SND_SkillZomBullRain, SND_SkillZomBullFist, SND_SkillZomBullShadow
	 * SND_SkillZombiSummon, SND_SkillZombiLtHeal, SND_SkillZombiLtAtk, SND_SkillZombiLtSummon, SND_SkillDarkSlam,
	 * SND_SkillZombiTransformation, SND_SkillHibiEnergyWhip, SND_SkillHibiEnergyBlast, SND_SkillHibiSummon,
	 * SND_SkillHibiForceBubble, SND_SkillHibiLaserCirle */
	public void SfxSkill( string skillName )
	{
		// Most keys play one clip, and numbered keys read fixed array positions. SfxSwingFlurry
		// needs six clips, SfxSwingTwinSpin four, SfxSandSpikes, SfxSkillHibiBeam and
		// SfxSkillCharge at least three, and SfxSkillStanWatch at least one here.
		switch( skillName )
		{
			case "CptSteamHammerSlam":
				aManager.PlaySFX(SfxSkillHammerSlam, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "CptSteamHammerShockwave":
				aManager.PlaySFX(SfxSkillShockwave, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "CptSteamHammerOverload":
				aManager.PlaySFX(SfxSkillOverload, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "CptSteamHammerEnrage":
				aManager.PlaySFX(SfxSkillEnrage, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "CptSteamHammerWhirl":
				aManager.PlaySFX(SfxSkillWhirlwind, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "CptSteamHammerUppercut":
				aManager.PlaySFX(SfxSkillUppercut, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "SeerEnergyOrb":
				aManager.PlaySFX(SfxSkillEnergyOrb, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "SeerChaosVortex":
				aManager.PlaySFX(SfxSkillChaosVortex, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "SeerChaosStrike":
				aManager.PlaySFX(SfxSkillChaosStrike, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "SeerDeflectionShield":
				aManager.PlaySFX(SfxSkillDeflectionShield, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "SeerChaosWave":
				aManager.PlaySFX(SfxSkillChaosWave, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "TwinsFlurry":
				aManager.PlaySFX(SfxSkillFlurry, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "TwinsFlurry1":
				aManager.PlaySFX(SfxSwingFlurry[0], MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "TwinsFlurry2":
				aManager.PlaySFX(SfxSwingFlurry[1], MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "TwinsFlurry3":
				aManager.PlaySFX(SfxSwingFlurry[2], MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "TwinsFlurry4":
				aManager.PlaySFX(SfxSwingFlurry[3], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			case "TwinsFJump1":
				aManager.PlaySFX(SfxSwingFlurry[4], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			case "TwinsFJump2":
				aManager.PlaySFX(SfxSwingFlurry[5], MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "TwinsVault":
				aManager.PlaySFX(SfxSkillVault, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "TwinsJumpAtk":
				aManager.PlaySFX(SfxSkillJumpAttack, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ThugSummon":
				aManager.PlaySFX(SfxSkillThugSummon, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			// Twins Specials
			case "SpinAttack":
				aManager.PlaySFX(SfxSkillSpinAtk, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SpinAttack1":
				aManager.PlaySFX(SfxSwingTwinSpin[0], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			case "SpinAttack2":
				aManager.PlaySFX(SfxSwingTwinSpin[1], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			case "SpinAttack3":
				aManager.PlaySFX(SfxSwingTwinSpin[2], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			case "SpinAttack4":
				aManager.PlaySFX(SfxSwingTwinSpin[3], MixedAudioSource.ChannelType.SFX, 0.25f, false);
				break;
			// ElectricSlam and JumpAttack reuse the Seer's chaos wave and energy orb clips.
			case "ElectricSlam":
				aManager.PlaySFX(SfxSkillChaosWave, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "JumpAttack":
				aManager.PlaySFX(SfxSkillEnergyOrb, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SandOrb":
				aManager.PlaySFX(SfxSkillSandOrb, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SandQuicksand":
				aManager.PlaySFX(SfxSkillQuickSand, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "SandSlow":
				aManager.PlaySFX(SfxSkillSandSlow, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "SandHeal":
				aManager.PlaySFX(SfxSkillSandHeal, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "SandSummon":
				aManager.PlaySFX(SfxSkillSandSummon, MixedAudioSource.ChannelType.SFX, 0.8f, false);
				break;
			case "SandWitchPillars":
				aManager.PlaySFX(SfxSandPillars, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "SandWitchTeleport":
				aManager.PlaySFX(SfxSandTeleport, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SandWitchSpikes":
				aManager.PlaySFX(SfxSandSpikes[0], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SandWitchSpikes1":
				aManager.PlaySFX(SfxSandSpikes[1], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break; 
			case "SandWitchSpikes2":
				aManager.PlaySFX(SfxSandSpikes[2], MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SandWitchFist":
				aManager.PlaySFX(SfxSkillSandFist, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiBasic":
				aManager.PlaySFX(SfxSkillZombiBasic, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiBHole1":
				aManager.PlaySFX(SfxSkillZombiBHole1, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiBHole2":
				aManager.PlaySFX(SfxSkillZombiBHole2, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiRain":
				aManager.PlaySFX(SfxSkillZombiRain, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiRain2":
				aManager.PlaySFX(SfxSkillZombiRain2, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "ZombiFist":
				aManager.PlaySFX(SfxSkillZombiFist, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZombiShadow1":
				aManager.PlaySFX(SfxSkillZombiShadow1, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiShadow2":
				aManager.PlaySFX(SfxSkillZombiShadow2, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiSummon":
				aManager.PlaySFX(SfxSkillZombiSummon, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiLtHeal":
				aManager.PlaySFX(SfxSkillZombiLtHeal, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiLtSummon":
				aManager.PlaySFX(SfxSkillZombiLtSummon, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break; 
			case "ZombiSquashSummon":
				aManager.PlaySFX(SfxSkillSquashVortex, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "HibiEnergyWhip":
				aManager.PlaySFX(SfxSkillHibiEnergyWhip, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "HibiEnergyBlast":
				aManager.PlaySFX(SfxSkillHibiEnergyBlast, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "HibiSummon":
				aManager.PlaySFX(SfxSkillHibiSummon, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "HibiForcefield":
				aManager.PlaySFX(SfxSkillHibiForcefield, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "HibiBeam1":
				aManager.PlaySFX(SfxSkillHibiBeam[0], MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "HibiBeam2":
				aManager.PlaySFX(SfxSkillHibiBeam[1], MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "HibiBeam3":
				aManager.PlaySFX(SfxSkillHibiBeam[2], MixedAudioSource.ChannelType.SFX, 1f, false);
				break;	
			case "HibiLaserCircle":
				aManager.PlaySFX(SfxSkillHibiLaserCircle, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "HibiUfoDeath1":
				aManager.PlaySFX(SfxDeathHibiUfo1, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "DemonWaveSlam":
				aManager.PlaySFX(SfxSkillWaveSlam, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "GnomeHeal":
				aManager.PlaySFX(SfxSkillGnomeHeal, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "GnomeSummon":
				aManager.PlaySFX(SfxSkillGnomeSummon, MixedAudioSource.ChannelType.SFX, 0.35f, false);
				break;
			case "ZombiTrans1":
				aManager.PlaySFX(SfxSkillZombiTrans1, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZombiTrans2":
				aManager.PlaySFX(SfxSkillZombiTrans2, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			// ZomBullCharge hands over the whole SfxSkillCharge array, while ZomBullCharge1 picks
			// its third element.
			case "ZomBullCharge":
				aManager.PlaySFX(SfxSkillCharge, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZomBullCharge1":
				aManager.PlaySFX(SfxSkillCharge[2], MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZomBullHeal":
				aManager.PlaySFX(SfxSkillZomBullHeal, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZomBullHeal2":
				aManager.PlaySFX(SfxSkillZomBullHeal2, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZomBullLaser":
				aManager.PlaySFX(SfxSkillFaceLaser, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			case "ZomBullLaser2":
				aManager.PlaySFX(SfxSkillFaceLaser1, MixedAudioSource.ChannelType.SFX, 1.0f, false);
				break;
			// Index 0 is the watch-on sound. Index 1 plays from HandleOnEffectEnded when
			// invisibility ends.
			case "StanWatchOn":
				aManager.PlaySFX(SfxSkillStanWatch[0], MixedAudioSource.ChannelType.SFX, 0.7f, false);
				break;
				
			default:
				break;
		}
	}
	
	/* ANIMATION Spawn SFX group ========================================================================  |
	 * SND_SpawnBrute, SND_SpawnBruteLand, SND_SpawnCaptWhoosh
	 * SND_SpawnGnome, SND_SpawnGnomePop, SND_SpawnGnomeVo, SND_ImpactGnome,
	 * SND_SpawnGolem, SND_SpawnGolemVo, SND_SpawnHibiUfo, SND_SpawnMechaGnome, SND_ImpactMechaGnome,
	 * SND_SpawnSand, SND_SpawnSandBirdSpawn, SND_SpawnSandDog, SND_SpawnSeer1, SND_SpawnSeer2,
	 * SND_SpawnTwin1, SND_SpawnTwin2, SND_ImpactTwinsSpawn1, SND_ImpactTwinsSpawn2,
	 * SND_SpawnZomiDragon1, SND_SpawnZombiDragon2, SND_SpawnZomiImp, SND_SpawnZombiBullSpawn */
	public void SfxSpawn( string spawnName )
	{
		// Spawn keys follow the same exact-match rule. SfxSpawnZombiBull, SfxSpawnSandBird and
		// SfxImpactMechaGnome must each hold at least three clips for these keys.
		switch( spawnName )
		{
			case "BruteLand":
				aManager.PlaySFX(SfxSpawnBrute1, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "CaptSpawnWhoosh":
				aManager.PlaySFX(SfxSpawnCaptWhoosh, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "GnomeSpawn":
				aManager.PlaySFX(SfxSpawnGnome, MixedAudioSource.ChannelType.SFX, 0.05f, false);
				break;
			case "GnomeSpawnPop":
				aManager.PlaySFX(SfxSpawnGnomePop, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "GnomeSpawnVo":
				// Play only 25% of the time
				if (UnityEngine.Random.Range(1, 100) > 75) {
					aManager.PlaySFX(VoSpawnGnome, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				}
				break;
			case "GnomeImpact":
				aManager.PlaySFX(SfxImpactGnome, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "GolemSpawn":
				aManager.PlaySFX(SfxSpawnGolem1, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "GolemSpawnVo":
				aManager.PlaySFX(VoSpawnGolem, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "HibiUfo":
				aManager.PlaySFX(SfxSpawnHibiUfo, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "HibiUfoFlee":
				aManager.PlaySFX(SfxFleeHibiUfo, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "MechaGnome":
				aManager.PlaySFX(SfxSpawnMechaGnome1, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "MechaGnomeImpact":
				aManager.PlaySFX(SfxImpactMechaGnome[2], MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "Sand":
				aManager.PlaySFX(SfxSpawnSand, MixedAudioSource.ChannelType.SFX, 0.1f, false);
				break;
			case "SandBird1":
				aManager.PlaySFX(SfxSpawnSandBird[0], MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SandBird2":
				aManager.PlaySFX(SfxSpawnSandBird[1], MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SandBird3":
				aManager.PlaySFX(SfxSpawnSandBird[2], MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SandDog1":
				aManager.PlaySFX(SfxSpawnSandDog, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "SpawnSeer1":
				aManager.PlaySFX(SfxSpawnSeer1, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "SpawnSeer2":
				aManager.PlaySFX(SfxSpawnSeer2, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "TwinSpawnImpact1":
				aManager.PlaySFX(SfxImpactTwinSpawn1, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "TwinSpawnImpact2":
				aManager.PlaySFX(SfxImpactTwinSpawn2, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "TwinSpawnWhoosh1":
				aManager.PlaySFX(SfxSpawnTwins1, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "TwinSpawnWhoosh2":
				aManager.PlaySFX(SfxSpawnTwins2, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "ZombiDragonFly1":
				aManager.PlaySFX(SfxSpawnZombiDragon1, MixedAudioSource.ChannelType.SFX, 0.8f, false);
				break;
			case "ZombiDragonFly2":
				aManager.PlaySFX(SfxSpawnZombiDragon2, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "ZombiImp":
				aManager.PlaySFX(SfxSpawnZombiImp, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiBullSpawn1":
				aManager.PlaySFX(SfxSpawnZombiBull[0], MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZombiBullSpawn2":
				aManager.PlaySFX(SfxSpawnZombiBull[1], MixedAudioSource.ChannelType.SFX, 0.7f, false);
				break;
			case "ZombiBullSpawn3":
				aManager.PlaySFX(SfxSpawnZombiBull[2], MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			default:
				break;
		}
	}
	public void OnSpawnCharacter( Character character )
	{
	}
	
	/* ANIMATION Ranged SFX group ========================================================================  |
	 * SND_RangeLob, SND_RangeSandMummy, SND_RangeGnome, SND_RangeMechaGnome, SND_RangeTankGnome,
	 * SND_RangeSandShockWave, SND_RangeShockWave, SND_RangeSandGolem, SND_RangeSphere, SND_RangeSquid, SND_RangeSandGolem,
	 * SND_RangeGnomeBombExplo, SND_MolotovThrow */
	public void SfxRange( string rangeName )
	{
		// Ranged-attack keys; SandBeetle reuses the shockwave skill clip.
		switch( rangeName )
		{
			case "GnomeMage":
				aManager.PlaySFX(SfxAtkRangeGnome, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "GnomeLob":
				aManager.PlaySFX(SfxSwingLob, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "MechaGnome":
				aManager.PlaySFX(SfxRangeMechaGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "TankGnome":
				aManager.PlaySFX(SfxRangeTankGnome, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "SandBeetle":
				aManager.PlaySFX(SfxSkillShockwave, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "SandGolem":
				aManager.PlaySFX(SfxAtkRangeSandGolem, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "ZombiDragon":
				aManager.PlaySFX(SfxAtkRangeZombiDragon, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "ZombiSquid":
				aManager.PlaySFX(SfxAtkRangeZombiSquid, MixedAudioSource.ChannelType.SFX, 0.4f, false);
				break;
			case "ZombiLtAtk":
				aManager.PlaySFX(SfxSkillZombiLtAtk, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			case "ZombiSquashAtk":
				aManager.PlaySFX(SfxSkillSquashAtk1, MixedAudioSource.ChannelType.SFX, 0.5f, false);
				break;
			default:
				break;
		}
	}
	
	/* ANIMATION Victory SFX group ========================================================================  |
	 * SND_VictCaptSteamHammer, SND_VictSeer, SND_VictTwins1, SND_VictCaptSteamHammer */
	public void SfxVictory( string sfxVictory )
	{
		// Hero victory keys; an unknown name plays nothing.
		switch( sfxVictory)
		{
			case "CaptainSteamHammer":
				aManager.PlaySFX(SfxVictorySteamhammer, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			case "Seer":
				aManager.PlaySFX(SfxVictorySeer, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "Twins1":
				aManager.PlaySFX(SfxVictoryTwins1, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			case "Twins2":
				aManager.PlaySFX(SfxVictoryTwins2, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;				
			default:
				break;
		}		
	}
	
	/* ANIMATION VO SFX group ========================================================================  |
	 * SND_HurtSandWitch, SND_HurtZombi, SND_LaughSandWitch, SND_LaughZombi, SND_LaughHibi
	 * SND_VoGolemAtk, SND_VoGnomeAtk, SND_VoZombiAtk, SND_VoZombiAtkLand, VoZombiHonk
	 */
	public void VoAttack( string voName )
	{
		// These enemy cries and deaths are played with PlaySFX on the SFX channel type, not
		// through PlayVO.
		switch( voName )
		{
			case "SandGolemRoar":
				aManager.PlaySFX(VoAttackGolem, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			case "GnomeBomberYell":
				aManager.PlaySFX(VoAtkBomber, MixedAudioSource.ChannelType.SFX, 0.15f, false);
				break;
			case "FleeHibi":
				aManager.PlaySFX(VoLaughHibi, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "FleeZombi":
				aManager.PlaySFX(VoLaughZombi, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "FleeSandWitch":
				aManager.PlaySFX(VoLaughSandwitch, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "HurtSandWitch":
				aManager.PlaySFX(VoHurtSandwitch, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "HurtZombi":
				aManager.PlaySFX(VoHurtZombi, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "HurtHibi":
				aManager.PlaySFX(SfxDeathHibiRocket, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "DieHibi":
				aManager.PlaySFX(SfxDeathHibi, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "DieZombi":
				aManager.PlaySFX(SfxDeathZombi, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "DieSandWitch":
				aManager.PlaySFX(SfxDeathSandWitch, MixedAudioSource.ChannelType.SFX, 0.3f, false);
				break;
			case "ZomBullFist":
				aManager.PlaySFX(VoAtkZomBull[0], MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			case "ZomBullSnort":
				aManager.PlaySFX(VoAtkZomBullSnort, MixedAudioSource.ChannelType.SFX, 0.9f, false);
				break;
			default:
				break;
		}	
	}
	
	//Animation group events. destory  // Destroy Audioclip after 
	// SND_DestroySphereExplo, SND_DestroySphereImpact, SND_DestroyBullet, SND_CombatImpactFist, SND_CombatImpactSpike
	
	public void SfxProjectileDestruction( Skill skill, Character attackerCharacter )
	{
		// Named projectile skills are matched first. A generic BasicAttack falls through to the
		// attacker's class, which is the only case that reads attackerCharacter; unlisted skills
		// and classes play nothing.
		switch ( skill.SkillName ) {
			// Golems Sand Chuck
			case "SandChuck":
				aManager.PlaySFX(SfxProjectileGolem, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;	
			
			// Thug Knifes
			case "PhantomFist":
				aManager.PlaySFX(SfxHitBasic, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			
			// Hibis Electric Blast
			case "ElectricBlast":
				aManager.PlaySFX(SfxProjectileGolem, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			
			// projectiile that have no obvious name
			case "BasicAttack":
				switch (attackerCharacter.CharacterClass) {
					
					// Sand Golems Sand Chuck
					case CharacterManager.Characters.SandGolem:
						aManager.PlaySFX(SfxProjectileGolem, MixedAudioSource.ChannelType.SFX, 0.2f, false);
						break;
					
					// Tank Gnome Explosive Sphere Impact.
					case CharacterManager.Characters.TankGnome:
						aManager.PlaySFX(SfxImpactTankRound, MixedAudioSource.ChannelType.SFX, 0.6f, false);
						break;
					
					// Thug Molotov Explosion
					case CharacterManager.Characters.StreetThugMolotov:
						aManager.PlaySFX(SfxImpactMolotov, MixedAudioSource.ChannelType.SFX, 0.6f, false);
						break;
					
					// Lobber Gnome Lob explosion
					case CharacterManager.Characters.LobberGnome:
						aManager.PlaySFX(SfxImpactGrenade, MixedAudioSource.ChannelType.SFX, 0.6f, false);
						break;
					
					// Sand Witch Sand Chuck
					case CharacterManager.Characters.SandWitch:
						aManager.PlaySFX(SfxProjectileGolem, MixedAudioSource.ChannelType.SFX, 0.2f, false);
						break;
					
					default:
						// we frail; we dead; no projectile exists
						break;
				}
				break;
			 default:
				break;
			}
	}
	
	public void SfxProjectileSpawn( Skill skill, Character attackerCharacter  )
	{
		switch ( skill.SkillName ) {
			default:
				break;
		}
	}
	public void SfxProjectileInterval( Skill skill, Character attackerCharacter, Hashtable hash )
	{
		// Interval sounds for the sand skills. The Hashtable argument does not affect which sound
		// plays.
		switch ( skill.SkillName) {
			case "SandSpikes":
				// SandSpikes passes the whole array here, while SfxSkill picks fixed elements of
				// the same array.
				aManager.PlaySFX(SfxSandSpikes, MixedAudioSource.ChannelType.SFX, 0.1f, false);
				break;
			case "SandFist":
				aManager.PlaySFX(SfxSkillSandFist, MixedAudioSource.ChannelType.SFX, 0.2f, false);
				break;
			default:
				break;
		}
	}
	
	/* Animation event SFX Group Ends Here =============================================== */
	
	
	// Sfx events when player character collect experience.
	public void OnExperienceOrbCollected()
	{
		// Pickups use the UI channel type at low volume.
		aManager.PlaySFX(SfxPickupExp, MixedAudioSource.ChannelType.UI, 0.15f, false);
	}
	
	// Sfx events when player character collect health.
	public void OnHealthOrbCollected()
	{
		aManager.PlaySFX(SfxPickupHealth, MixedAudioSource.ChannelType.UI, 0.15f, false);
	}
	
	// Sfx events and Vo events when player character collect collectibles
	//Collectibles
	public void OnCollectibleCollected()
	{
		// SetupVoOnCollectible must run first. With 3 collectibles, the first pickup gives 1/3 ≥
		// 0.25, so a line plays and the threshold becomes 0.5; the second gives 2/3 ≥ 0.5 and the
		// third 1.0 ≥ 0.75. Each pickup raises the threshold by one step at most. With a total of
		// zero, the float ratio 1/0 is infinity, so a line plays.
		m_numCollectibleLeft--;
		if ( ( (float)( m_totalCollectibles - m_numCollectibleLeft) / m_totalCollectibles ) >= VOCOLLECTPERECT )
		{
			aManager.PlayVO(VoStanCollect, 1.0f, false,false);
			VOCOLLECTPERECT += 0.25f;
		}
		
		// The pickup sound plays on every call, whether or not a voice line did.
		aManager.PlaySFX(SfxCollectible, MixedAudioSource.ChannelType.SFX, 0.3f, false);
	}
	//Collectibles
	public void SetupVoOnCollectible( Collect obj )
	{
		// Both counters start at the target count, so progress is measured from zero collected.
		m_totalCollectibles = obj.NumObjectsToCollect;
		m_numCollectibleLeft = m_totalCollectibles;
	}
	
	// Gui SFX group ======================================================================  |
	/* SND_UiAlert, SND_UiConfirm, SND_UiDeny, SND_UiNav, SND_UiTweenIn 
	 * SND_UiTweenOut, SND_UiSkillUnlock, SND_UiButtonSCombat, SND_UiArrow, SND_UiOopOverlay
	 * SND_UiSfxSweetener */
	
	
	
	/* User Interface SFX group ========================================== */
	
	#region User interface SFX group
	// Used for game button presses in general except the 'back' button.
	public void OnUiConfirm()
	{
		aManager.PlaySFX(UiConfirm, MixedAudioSource.ChannelType.UI, 0.8f, false);
	}
	
	// Used for shield Collection
	public void OnShieldCollect()
	{
		// Subscribed to Character.ShieldCollect.
		aManager.PlaySFX(UiShield, MixedAudioSource.ChannelType.UI, 0.8f, false);
	}
	
	// Used for game button presses in general for the 'back' button.
	public void OnUiBack()
	{
		aManager.PlaySFX(UiBack, MixedAudioSource.ChannelType.UI, 0.8f, false);
	}
	
	// Used for stuffs that need attention like unlocking a new level.
	public void OnUiAlert()
	{
		aManager.PlaySFX(UiAlert, MixedAudioSource.ChannelType.UI, 0.5f, false);
	}
	
	// Used for purchasing panel (Negative reaction).
	public void OnUiDeny()
	{
		aManager.PlaySFX(UiDeny, MixedAudioSource.ChannelType.UI, 0.6f, false);
	}
	
	// Used for the running of the battery on energy burn.
	public void OnUiEnergyUse()
	{
		aManager.PlaySFX(UiEnergyUse, MixedAudioSource.ChannelType.UI, 0.9f, false);
	}
	
	// Used for purchases.
	public void OnUiPurchase()
	{
		aManager.PlaySFX(UiPurchase, MixedAudioSource.ChannelType.UI, 0.9f, false);
	}
	
	// Used by iAP and Claim Daily Refill SND options, plays when you actually use the list
	//the UI spports claim in a button text. Keep in mind there is no SFX concerning whether
	// the player is able to make a claim. 
	public void OnUiRecharge()
	{
		aManager.PlaySFX(UiRecharge, MixedAudioSource.ChannelType.UI, 0.6f, false);
	}
	
	// Used for the window opening, SFX play when a UI panel is center
	public void OnUiTweenIn()
	{
		aManager.PlaySFX(UiTweenIn, MixedAudioSource.ChannelType.UI, 0.6f, false);
	}
	
	// Used for the window closing, SFX play when a UI panel is leaving center
	public void OnUiTweenOut()
	{
		aManager.PlaySFX(UiTweenOut, MixedAudioSource.ChannelType.UI, 0.6f, false);
	}
	
	// Used when a new level is unlock.(retain)
	public void OnUiUnlockLevel()
	{
		// Unlock calls within 5 seconds of a played one are dropped, so several levels unlocking
		// together give one sound and one hotspot voice line.
		if (!isLevelUnlocked)
		{
			aManager.PlaySFX(UiUnlockLevel, MixedAudioSource.ChannelType.UI, 0.6f, false);
			isLevelUnlocked = true;
			// ResetUiUnlockLevel is found by its name string.
			Invoke("ResetUiUnlockLevel", 5.0f);
			VoNewHotspot();
		}
	}
	
	private void ResetUiUnlockLevel()
	{
		// Reopens OnUiUnlockLevel once the 5-second window ends.
		isLevelUnlocked = false;
	}
	
	// Used when a new skill is unlock.(currently upgrade as well)
	public void OnUiUnlockSkill()
	{
		aManager.PlaySFX(UiUnlockSkill, MixedAudioSource.ChannelType.UI, 0.6f, false);
	}
	
	// Used when a new upgrade is unlock.
	public void OnUiUnlockUpgrade()
	{
		aManager.PlaySFX(UiUnlockUpgrade, MixedAudioSource.ChannelType.UI, 1f, false);
	}
	
	// Used for finishing an upgrade
	public void OnUiUpgradeFinish()
	{
		aManager.PlaySFX(UiUpgradeFinish, MixedAudioSource.ChannelType.UI, 0.8f, false);
	}
	
	//Upgrading
	public void OnTimerUiUpgradeFinish( UpgradeableDefinition upgradeableDefinition,CharacterManager.Characters character )
	{
		// Matches UpgradeManager's event signature; the upgrade and character arguments do not
		// change the sound.
		OnUiUpgradeFinish();
	}
	
	// Used for when tutorial text annoucenment declaration dropdown is activated
	public void OnTutorialText()
	{
		aManager.PlaySFX(UiTutorial, MixedAudioSource.ChannelType.UI, 0.4f, false);
	}
	
	// Used for Cooldowns
	public void OnUiTimer()
	{
		// Unlike most UI sounds here, the cooldown timer uses the SFX channel type.
		aManager.PlaySFX(UiTimer, MixedAudioSource.ChannelType.SFX, 0.2f, false);
	}
	//Skill UI drop
	public void OnSkillUiDrop( SkillSelectionButton btn )
	{
		// Handles the skill button drop event by playing the same confirm sound as any button
		// press.
		OnUiConfirm();
	}
	
	// Used for Countdown sweetener.
	public void OnUiRecap()
	{
		// The recap sweetener also uses the SFX channel type.
		aManager.PlaySFX(UiRecapOrbs, MixedAudioSource.ChannelType.SFX, 0.6f, false);
	}
	
	// Used for completed challenges.
	public void OnChallengeComplete()
	{
		aManager.PlaySFX(UiChallenge, MixedAudioSource.ChannelType.UI, 0.8f, false);
	}
	
	public void OnMissionSuccess( Objective objective )
	{
		// Cleanup and the win line run at once. After 3 seconds, the title music and the Excelsior
		// line start through Invoke by name.
		Invoke("PlayTitleMusic",3.0f);
		Invoke("VoExcelsiorPlay", 3.0f);
		CleanupEndMission();
		VoMissionWin();
	}
	
	public void OnMissionFail( Objective objective )
	{
	}
	
	// Used for Civilian Rescue.
	private void HandleOnCivilianRescueTrigger( CivilianRescueTrigger civilianRescueTrigger )
	{
		// The rescue sound uses the SFX channel type at low volume.
		aManager.PlaySFX(UiRescue, MixedAudioSource.ChannelType.SFX, 0.2f, false);
	}
	
	public void OnSecondaryObjectiveSuccess( Objective objective )
	{
		// A secondary objective reuses the alert sound.
		aManager.PlaySFX(UiAlert, MixedAudioSource.ChannelType.UI, 0.5f, false);
	}
	
	#endregion

	
	
	/* Gui SFX group Ends Here ================================================================================= */

	public void CleanupEndMission()
	{
		// Reset Music reference ===========
		ResetLowHealthLpFilter();
		
		// Free Ambient SFX ================
		aManager.PauseMixGroup(MixedAudioSource.ChannelType.Ambient);
		// Ambient sources added in OnGamePlayStart are paused first, then removed from the mixer.
		aManager.RemoveAudioSourcesByType(MixedAudioSource.ChannelType.Ambient);
		// Restore volume for fader
		if (!aManager.Muted)
		{
			// Music and SFX groups are unmuted only when AudioMgr is not muted, so a muted
			// AudioMgr stays silent after the mission.
			aManager.UnMuteMixGroup(MixedAudioSource.ChannelType.Music);
			aManager.UnMuteMixGroup(MixedAudioSource.ChannelType.SFX);
		}
		
		// Return Audio Listener ===========
		GameObject aListener = GameObject.Find("AudioListener");
		if (aListener != null)
		{
			// Reverses OnGamePlayStart: the listener returns under this object at zero offset and
			// no longer follows the player.
			aListener.transform.parent = this.gameObject.transform;
			aListener.transform.localPosition = new Vector3(0,0,0);
		}
		
		// Stop Ulti Special SFX loop =====
		// Seer Basic Atk
		SeerBasicAtkLoop.aSource.Stop();
		
		// Stop Stun
		StunEnd();
	}

	public void ResetLowHealthLpFilter()
	{
		// Calling with the default 1.0 takes the release branch, which removes the heartbeat and
		// disables the filter. This must run before the flag is cleared, because the handler
		// returns at once while gameplay is off.
		HandleLowHealthLpFilter();
		this.isGameplayOn = false;
	}

	/// <summary>
	/// currentHealth is read as a fraction, and below 0.3 the heartbeat and low-pass cutoff scale
	/// with it. At 0.2 the heartbeat volume is 0.8 and the cutoff 1600 Hz; at 0.1 they are 0.9 and
	/// 800 Hz. At 0.3 or more, both are turned off.
	/// </summary>
	public void HandleLowHealthLpFilter( float currentHealth = 1.0f)
	{
		if ( !isGameplayOn )
			return;
		if (currentHealth < 0.3f)
		{
			if (heatBeatLoop == null)
				heatBeatLoop = aManager.PlaySFX(LoopHeartBeat, MixedAudioSource.ChannelType.SFX, 0.0f, true);
			aManager.lpFilter.enabled = true;
			// Volume rises as health falls.
			heatBeatLoop.aSource.volume = 1.0f-currentHealth;
			// The heartbeat bypasses effects on the AudioListener. This is switched back off
			// before the channel is released.
			heatBeatLoop.aSource.bypassListenerEffects = true;
			aManager.lpFilter.cutoffFrequency = currentHealth*8000;
		}
		else
		{
			if (heatBeatLoop != null)
			{
				heatBeatLoop.aSource.bypassListenerEffects = false;
				ReleaseLoopAudioSource(heatBeatLoop);
			}
			// The filter is disabled even when no heartbeat was running, so this branch also
			// serves as the reset path.
			aManager.lpFilter.enabled = false;
			heatBeatLoop = null;
		}
	}
	
	// Ease of use function to release audio source for loops
	public void ReleaseLoopAudioSource(MixedAudioSource mixedSource)
	{
		// Resets the channel's playback, volume, loop flag and clip, but leaves the
		// MixedAudioSource in place; callers clear their own field.
		if (mixedSource == null)
		    return;
		
		mixedSource.aSource.Stop();
		mixedSource.aSource.volume = 1.0f;
		mixedSource.aSource.loop = false;
		mixedSource.aSource.clip = null;
	}
	
	
	/*	VO_Collect       				    Levels-01_GC_69, Levels-01_GC_72, Levels-01_GC_75, 
													Levels-01_GC_78, Levels-01_GC_146
			VO_HurtSandWitch				    Levels-01_GC_126, Levels-01_GC_127, Levels-01_GC_128, 
													Levels-01_GC_129
			VO_HurtZombi					    Levels-01_GC_146, Levels-01_GC_149, Levels-01_GC_152
			VO_LaughSandwitch  			     Taunt-01_GC_02
			VO_LaughZombi					    Levels-01_GC_112, Levels-01_GC_114, Levels-01_GC_117, 
													Levels-01_GC_120, Levels-01_GC_123
			VO_MissionBrief   				    Levels-02_GC_02, Levels-02_GC_05, Levels-02_GC_08, 
													Levels-02_GC_11, Levels-02_GC_14
			VO_MissionFail    				    Levels-02_GC_44, Levels-02_GC_47, Levels-02_GC_50
			VO_MissionWin   				    Levels-02_GC_29, Levels-02_GC_32, Levels-02_GC_35
			VO_Opening						    Levels-01_GC_02, Levels-01_GC_05, Levels-01_GC_08, 
													Levels-01_GC_11, Levels-01_GC_14
			VO_RandomKill					    Levels-01_GC_95, Levels-01_GC_98, Levels-01_GC_100, 
													Levels-01_GC_103, Levels-01_GC_106
			VO_SkillUpgrade  				    Hideout-02_GC_02, Hideout-02_GC_05, Hideout-02_GC_08, 
													Hideout-02_GC_11, Hideout-02_GC_14
			VO_StatsUpgrade					    Levels-02_GC_82, Levels-02_GC_85, Levels-02_GC_88
			VO_VIPHurt						    Defensemission-01_GC_28, Defensemission-01_GC_30, Defensemission-01_GC_32, 
													Defensemission-01_GC_34, Defensemission-01_GC_36
			VO_VipMission				    Defensemission-02_GC_134, Defensemission-02_GC_137, Defensemission-02_GC_141
			VO_VipMission				    Levels-02_GC_234, Levels-02_GC_237, Levels-02_GC_240
			*/
	
	public void VoExcelsiorPlay()
	{
		aManager.PlayVO( VoExcelsior, 1f, true, false );
	}
	
	public void VoMissionMap()
	{
		// Queued by name from VoHeroSelect.
		aManager.PlayVO( VoJoinFight, 1f, false ,true);
	}
	
	public void VoHeroSelect()
	{
		// The pick-hero line is skipped on first launch, but the mission-map line is still queued
		// one second later in both cases.
		if(!GameState.Instance.IsFirstLaunch)
		{
			aManager.PlayVO( VoPickHero, 1f, false ,true);	
		}
		
		Invoke ("VoMissionMap" , 1.0f);
		
	}
	
	public void VoMissionWin(){
		// Called directly from OnMissionSuccess, ahead of the delayed title music.
		aManager.PlayVO(VoStanMissionWin, 1f,true,false);
	}
	
	public void VoMissionFail(){
		aManager.PlayVO(VoStanMissionFail, 1f,true,false);
	}
	
	public void VoGameStartUp(){
		aManager.PlayVO(VoStanGameStart, 1f,false,true);
	}
	
	public void VoStatsUpgrade(){
		aManager.PlayVO(VoStanStatsUp, 1f, false, false);
	}
	
	public void VoSkillUpgrade(){
		aManager.PlayVO(VoStanSkillUnlock, 1.0f, false, false);
	}
	
	public void VoNewHotspot(){
		// Called from OnUiUnlockLevel, so it shares that method's 5-second throttle.
		aManager.PlayVO(VoStanStoryVO, 1, false, true);
	}
	
	public void VoPurchaseNotifications(int notification){
		// notification is used directly as an index and must lie within VoStanPurchase.
		aManager.PlayVO(VoStanPurchase[notification], 1, false, true);
	}
	
	public void VoRandomKill(Character character)
	{
		//if this is a destructible then do not play VO for random kill.
		if(CharacterManager.GetCharacterType(character.CharacterClass)== CharacterManager.CharacterType.Destructible)
			return;
		
		// Every non-destructible death counts here, whatever the character's class.
		m_numEnemiesToDefeat--;
		// Same 25% stepping as collectibles: with 12 enemies, the 3rd kill reaches 3/12 = 0.25. If
		// no Minion or Villain spawn points were counted, m_totalEnemies is zero and no line
		// plays.
		if ( m_totalEnemies > 0 && ( (float)( m_totalEnemies - m_numEnemiesToDefeat) / m_totalEnemies ) >= VOKILLPERECENT )
		{
			aManager.PlayVO(VoStanRandomKill, 1.0f, false,false);
			VOKILLPERECENT += 0.25f;
		}
	}
	
	public void SetupVoRandomKill( Objective obj )
	{
		// GetComponentsInChildren also searches the objective's own GameObject and skips inactive
		// children. Two Minion points of group size 4 and one Villain point of size 1 give 9;
		// kills 3, 5, 7 and 9 then reach 0.33, 0.56, 0.78 and 1.0, and each plays a line.
		SpawnPoint[] spawnPoints = obj.gameObject.GetComponentsInChildren<SpawnPoint>();
		
		m_totalEnemies = 0;
		foreach( SpawnPoint spawnpoint in spawnPoints )
		{
			// Spawn points of any other type add nothing to the total.
			if ( spawnpoint.CharacterType == CharacterManager.CharacterType.Minion ||
				 spawnpoint.CharacterType == CharacterManager.CharacterType.Villain )
				m_totalEnemies += spawnpoint.m_groupSize;
		}
		
		m_numEnemiesToDefeat = m_totalEnemies;
	}
	
	// because this needs a delay. Its special, blame it on the sand wurm
	public void VoMissionBrief(  )
	{
		// Invoked by name one second after gameplay start. Each objective type picks its own voice
		// array, and a type without a case plays nothing.
		switch( MissionTracker.Instance.SelectedMission.PrimaryObjective.Type)
		{
			case ObjectiveType.ClearTheArea:
				aManager.PlayVO(VoStanClearArea, 1.0f,true,false);	
				break;
			case ObjectiveType.Collect:
				aManager.PlayVO(VoStanCollection, 1.0f, true,false);	
				break;
			case ObjectiveType.DefeatTheWaves:
				aManager.PlayVO(VoStanWaves, 1.0f, true,false);	
				break;
			case ObjectiveType.Destruction:
				aManager.PlayVO(VoStanDestruction, 1.0f, true,false);	
				break;
			case ObjectiveType.Protect:
				aManager.PlayVO(VoStanVIPMission, 1.0f, true,false);	
				break;
			case ObjectiveType.RescueCivilians:
				aManager.PlayVO(VoStanRescue, 1.0f,true,false);	
				break;
			case ObjectiveType.DefeatTheBoss:
				// Boss briefings depend on the player's hero, so VoStanBoss must hold three clips;
				// any other hero gets no line.
				switch( GameplayManager.Instance.PlayerCharacter.CharacterClass ) 
				{
				case CharacterManager.Characters.CaptainSteamhammer:
					aManager.PlayVO(VoStanBoss[0],1f,true,false);
					break;
				case CharacterManager.Characters.Seer:
					aManager.PlayVO(VoStanBoss[1],1f,true,false);
					break;
				case CharacterManager.Characters.TheTwins:
					aManager.PlayVO(VoStanBoss[2],1,true,false);
					break;
				default:
					break;
				
				}
				break;
				
			
		}
	}
	
	//VoStanHeroUnlock
	public void OnRecruitHero(CharacterManager.Characters hero)
	{
		// The recruited hero does not change which line plays.
		aManager.PlayVO(VoStanHeroUnlock, 1.0f, true, false);
	}

	/* Misc SFX Events */
	
	// Transition start. Plays when transition starts. In Progress, last 1 secs.
	public void OnTransitionStart()
	{
		aManager.PlaySFX(SfxTransSteamhammer, MixedAudioSource.ChannelType.SFX, 0.7f, false);
	}
	
	// Next Page Cutscene, last 18 secs.
	public void OnCutsceneNextPage()
	{
		aManager.PlaySFX(SfxCutsceneNextPage, MixedAudioSource.ChannelType.SFX, 0.7f, false);
	}

	// Movie Cutscene SFX Play on noted actions in a .p2t file
	public void SfxCutscene( string soundName )
	{
		// Cutscene keys reuse gameplay clips: BubbleText plays the UI confirm clip and SandWitch
		// the chaos wave clip.
		switch( soundName )
		{
			// Bubble Textb, SFX for when the next bubble text loads.
			case "BubbleText":
				aManager.PlaySFX(UiConfirm, MixedAudioSource.ChannelType.SFX, 0.8f, false);
				break;
				
			// Cheer, SFX crowd and music fanfare
			case "Cheer":
				aManager.PlaySFX(SfxCheer, MixedAudioSource.ChannelType.SFX, 0.8f, false);
				break;
				
			// Tank Move SFX for vehicle rolling.
			case "TankMove":
				aManager.PlaySFX(SfxTankMove, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
				
			// Hammer Smash SFX for when Cpt falls on Earth
			case "HammerSmash":
				aManager.PlaySFX(SfxImpactCptB3, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
								
			// Rock Shatter, the SFX when the boulder shakes rocks into pieces
			case "RockShatter":
				aManager.PlaySFX(SfxImpactStone, MixedAudioSource.ChannelType.SFX, 1f, false);
				break;
			
			// Crowd Panic sfx for on screen crowd scene
			case "CrowdPanic":
				aManager.PlaySFX(SfxCrowdPanic, MixedAudioSource.ChannelType.SFX, 0.6f, false); 
				break;
				
			// Sand Skeleton || Sand Skeleotn Giant, SFX when a sand skeleton is spawned in movie
			case "SandSkeleton":
				aManager.PlaySFX(SfxSpawnSand, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;
			
			// Sand Witch, SFX for the evil sand witch
			case "SandWitch": 
				aManager.PlaySFX(SfxSkillChaosWave, MixedAudioSource.ChannelType.SFX, 0.6f, false);
				break;

			default:
				break;
		}
	}
	
	// Plays StatRequirement Popup SFX.
	public void OnStatRequirePopup( StatRequirementListItem listItem )
	{
		// Handles the stat requirement popup by playing the shared alert sound.
		OnUiAlert();
	}
	
	// Plays Revive Button SFX
	public void OnReviveSound()
	{
		aManager.PlaySFX(UiRespawn, MixedAudioSource.ChannelType.SFX, 0.7f, false);
	}
	
	// Set bool true for VO -stan hurt to play
	public void OnStanHurtVoCanPlay()
	{
		// Clearing the flag lets the VIP hurt line in HandleOnCharacterApplyDamage play again.
		isStanHurt = false;
	}
	
	public void HandleOnAchievementComplete( Achievement achievement )
	{
		// After a quarter-second delay through Invoke by name, plays the upgrade-unlock sound at
		// full volume.
		Invoke( "OnUiUnlockUpgrade", 0.25f );
	}
}
