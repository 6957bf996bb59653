/*
 * Tutorial step that completes when any upgrade finishes, for any definition or character,
 * listening to the upgrade manager's static event only while enabled.
 */
namespace GameTutorial
{
	public class FinishStatUpgradeTutorial : Tutorial
	{
		private void OnEnable()
		{
			UpgradeManager.OnUpgradeFinishedEvent += OnUpgradeFinished;
		}
		
		private void OnDisable()
		{
			UpgradeManager.OnUpgradeFinishedEvent -= OnUpgradeFinished;
		}
		
		private void OnUpgradeFinished(UpgradeableDefinition definition, CharacterManager.Characters character)
		{
			FireEventTutorialComplete();
		}
	}
}
