/*
 * Tutorial step that completes as soon as any upgrade is registered with UpgradeManager while the
 * step is enabled, whatever the definition or character.
 */
namespace GameTutorial {
    public class StartStatUpgradeTutorial : Tutorial {

        private void OnEnable() {
            UpgradeManager.OnUpgradeRegisteredEvent += OnUpgradeRegistered;
        }

        private void OnDisable() {
            UpgradeManager.OnUpgradeRegisteredEvent -= OnUpgradeRegistered;
        }

        private void OnUpgradeRegistered(UpgradeableDefinition definition, CharacterManager.Characters character) {
            FireEventTutorialComplete();
        }
    }
}
