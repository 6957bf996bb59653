/*
 * Serves as the base for map objectives. OnEnable subscribes to GameplayManager's static and
 * instance events, and OnDisable removes those subscriptions. The class tracks an ObjectiveResult
 * and raises completion, failure and progress through the Fire helpers. Completion and failure
 * each fire only while the result is Incomplete. A player spawn, or a continue after failure, puts
 * the result back to Incomplete. Subclasses supply Progress and Type, and they extend
 * OnGameplayContinue.
 */
using UnityEngine;

[AddComponentMenu("Hero Command/Maps/Objective")]
public abstract class Objective : MonoBehaviour
{
	protected Objective(){}

	public ObjectiveID ID
	{
		get{ return m_id; }
		set{ m_id = value; }
	}

	public virtual float Progress
	{
		get{ return 0.0f; }	
	}

	public virtual string ProgressDescription
	{
		// Reads MissionManager's current objective data each time it is called.
		get{ return MissionManager.Instance.CurrentObjectiveData.Description; }
	}
	
	public virtual ObjectiveType Type
	{
		get{ return ObjectiveType.None; }
	}
	
	public bool IsPrimaryObjective
	{
		// Always true for every objective.
		get{ return true; }	
	}

	public virtual float TimeLeft
	{
		get{ return 0.0f; }	
	}

	public ObjectiveResult ObjectiveResult
	{
		get{ return m_objectiveResult; }
	}
	
	public delegate void ObjectiveCompleteHandler(Objective objective);
	public ObjectiveCompleteHandler OnComplete;
	
	public delegate void ObjectiveFailHandler(Objective objective);
	public ObjectiveFailHandler OnFail;

	public delegate void ObjectiveProgressUpdateHandler(Objective objective);
	public event ObjectiveProgressUpdateHandler OnProgressUpdate;

	[SerializeField] private string m_nameStringKey = string.Empty;
	[SerializeField] private string m_descriptionStringKey = string.Empty;

	[SerializeField, HideInInspector] private ObjectiveID m_id;
	protected ObjectiveResult m_objectiveResult = ObjectiveResult.Incomplete;

	protected virtual void OnEnable()
	{
		GameplayManager.OnPlayerDeath += OnPlayerDeath;
		GameplayManager.OnGameplayContinue += OnGameplayContinue;
		
		// The instance events are subscribed only if a GameplayManager instance exists at enable
		// time.
		if (GameplayManager.Instance)
		{
			GameplayManager.Instance.OnPlayerSpawn += OnPlayerSpawn;
			GameplayManager.Instance.OnGameplayStartReady += OnGameplayStartReady;
		}
	}
	
	protected virtual void OnDisable()
	{
		GameplayManager.OnPlayerDeath -= OnPlayerDeath;
		GameplayManager.OnGameplayContinue -= OnGameplayContinue;
		
		if (GameplayManager.Instance)
		{
			GameplayManager.Instance.OnPlayerSpawn -= OnPlayerSpawn;
			GameplayManager.Instance.OnGameplayStartReady -= OnGameplayStartReady;
		}
	}

	private void OnGameplayStartReady(GameplayManager gameplayManager)
	{
		FireProgressUpdateEvent();
	}
	
	private void OnPlayerDeath(Character character)
	{
		// Any player death fails the objective if it is still Incomplete.
		FireFailEvent();
	}
	
	private void OnPlayerSpawn(Character character)
	{
		// Resets whatever the result was, including Complete.
		m_objectiveResult = ObjectiveResult.Incomplete;
		FireProgressUpdateEvent();
	}
	
	protected virtual void OnGameplayContinue(GameplayManager gameplayManager)
	{
		// Only a failed result is reset; a completed one stays Complete.
		if (m_objectiveResult == ObjectiveResult.Failed)
			m_objectiveResult = ObjectiveResult.Incomplete;
		
		FireProgressUpdateEvent();
	}
	
	protected void FireProgressUpdateEvent()
	{
		if (OnProgressUpdate != null)
			OnProgressUpdate(this);
	}
	
	protected void FireCompleteEvent()
	{
		if (m_objectiveResult != ObjectiveResult.Incomplete)
		{
			return;
		}

		Debug.Log("Objective Complete");
		
		if (OnComplete != null)
			OnComplete(this);

		// Set after the handlers run, so OnComplete handlers still see ObjectiveResult as
		// Incomplete.
		m_objectiveResult = ObjectiveResult.Complete;
	}
	
	protected void FireFailEvent()
	{
		if (m_objectiveResult != ObjectiveResult.Incomplete)
		{
			return;
		}

		Debug.Log("Objective Failed");
		
		if (OnFail != null)
			OnFail(this);

		// As with completion, the result changes only after OnFail handlers have run.
		m_objectiveResult = ObjectiveResult.Failed;
	}
}
