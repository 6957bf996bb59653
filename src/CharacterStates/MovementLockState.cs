using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// The character movement state for when a character's mvoement needs to be halted.
    /// </summary>
    public class MovementLockState : GroundedState {
        public MovementLockState(Character character) : base(character) {
        }
        
        public override void OnEnter() {
            base.OnEnter();
            
            // play the idle animation
            this.Character.Animator.SetFloat("Speed", 0f);
            this.Character.StopXZVelocity();
            
            // The handler is subscribed on entry and removed on exit; it switches state, which is
            // expected to call OnExit and so unsubscribe it.
            GameplayManager.Instance.OnGameplayStartReady += OnGameplayStartReady;
        }
        
        public override void OnUpdate() {
            base.OnUpdate();
        }
        
        public override void OnExit() {
            base.OnExit();
            
            GameplayManager.Instance.OnGameplayStartReady -= OnGameplayStartReady;
        }
        
        /// <summary>
        /// Occurs when the gameplay scene is ready to be started.
        /// </summary>
        /// <param name="gameplayManager">The game play manager.</param>
        private void OnGameplayStartReady(GameplayManager gameplayManager) {
            this.Character.State = new MovementState(Character);
        }
    }
}
