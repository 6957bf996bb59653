/*
 * Turns on-screen NGUI controls, F84iCadeManager button events and keyboard keys into player
 * actions. Movement goes to the player character's DesireDirection, and skill presses go to
 * GameplayManager.ActivatePlayerSkill. Awake wires the buttons and hides the joystick. OnEnable
 * subscribes to the ready, joystick and F84iCadeManager events, and OnGameplayManagerReady shows
 * the joystick and fills in the skill buttons. Each action handler returns early until a
 * GameplayManager is known. The basic attack is split into down and up calls, so the character
 * gets both a start and an end signal.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlsPanel : MonoBehaviour {

	/// <summary>
	/// Hidden in Awake and shown by OnGameplayManagerReady; its JoystickMovementEvent feeds
	/// OnJoystickMovement directly.
	/// </summary>
	public NGUIVirtualJoystick m_movementJoystick;

    public UIButton m_basicAttackButton;

    /// <summary>
    /// Set up with the first skill whose name lacks "Spawn"; its IsReady check gates both basic
    /// attack entry points.
    /// </summary>
    public SkillButton m_basicAttackSkillButton;

    public HeroTextureSwapper m_basicAttackTextureSwapper;

    /// <summary>
    /// Button i shows skill i + 1 of the player character; indices 0 to 3 can also be reached from
    /// number keys 1 to 4 and the four face buttons.
    /// </summary>
    public List<SkillButton> m_skillButtons;

    /// <summary>
    /// Cached by UpdateSkillButtons and used for activation and for the attack start and end calls;
    /// null until the buttons are first set up.
    /// </summary>
    private string m_basicAttackSkillName;

    private GameplayManager m_gameplayManager;

    /// <summary>
    /// Built from F84iCadeManager directional buttons, with each axis at -1, 0 or 1; Update sends
    /// it normalized every frame.
    /// </summary>
    private Vector2 m_direction = Vector3.zero;

    private static ControlsPanel m_instance;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the first Awake and after the
    /// panel is destroyed.
    /// </summary>
    public static ControlsPanel Instance { get { return m_instance; } }

    private void Awake() {
        m_instance = this;
        NGUIMouseEvents basicAttackMouseEvents = m_basicAttackButton.GetComponent<NGUIMouseEvents>();
        // EventDelegate.Set replaces the list rather than appending to it, so each mouse event
        // holds only this handler.
        EventDelegate.Set(basicAttackMouseEvents.onMouseDown, OnBasicAttackDown);
        EventDelegate.Set(basicAttackMouseEvents.onMouseUp, OnBasicAttackUp);

        int count = m_skillButtons.Count;
        for (int i = 0; i < count; i++) {
            SkillButton skillButton = m_skillButtons[i];
            UIButton button = skillButton.GetComponent<UIButton>();
            // The lambda captures skillButton, which is declared inside the loop body, so each
            // button reports itself rather than the last one in the list.
            EventDelegate.Set(button.onClick, delegate () {
                OnSkillButtonPressed(skillButton);
            });
        }

        // The joystick object starts hidden and is shown once gameplay is ready.
        m_movementJoystick.gameObject.SetActive(false);
    }

    private void OnEnable() {
        // Clears leftover directional state, so a panel that is re-enabled mid-press does not keep
        // moving the character.
        m_direction = Vector3.zero;
        GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
        m_movementJoystick.JoystickMovementEvent += OnJoystickMovement;
        F84iCadeManager.buttonDown += HandleICadeButtonDown;
        F84iCadeManager.buttonUp += HandleICadeButtonUp;


        // Also reads the current manager directly, in case the ready event fired before this
        // subscription.
        m_gameplayManager = GameplayManager.Instance;
    }

    private void OnDisable() {
        GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
        m_movementJoystick.JoystickMovementEvent -= OnJoystickMovement;
        F84iCadeManager.buttonDown -= HandleICadeButtonDown;
        F84iCadeManager.buttonUp -= HandleICadeButtonUp;
    }
	
	/// <summary>
	/// Stores the manager before calling UpdateSkillButtons, which returns early without it, then
	/// reveals the joystick and resets the direction.
	/// </summary>
	private void OnGameplayManagerReady(GameplayManager gameplayManager) {
        m_gameplayManager = gameplayManager;
        m_movementJoystick.gameObject.SetActive(true);
        m_direction = Vector3.zero;
		UpdateSkillButtons ();
    }

    /// <summary>
    /// A diagonal sets both axes: Up_Left sets y = 1 and x = -1, and releasing Up_Left zeroes both.
    /// R1 starts the basic attack.
    /// </summary>
    private void HandleICadeButtonDown(F84iCadeManager.iCadeState buttonValue) {
        if (buttonValue == F84iCadeManager.iCadeState.R1) {
            OnBasicAttackDown();
        }
        if (buttonValue == F84iCadeManager.iCadeState.Up_Right || buttonValue == F84iCadeManager.iCadeState.Up_Left || buttonValue == F84iCadeManager.iCadeState.Up) {
            m_direction.y = 1;
        }
        else if (buttonValue == F84iCadeManager.iCadeState.Down_Left || buttonValue == F84iCadeManager.iCadeState.Down_Right || buttonValue == F84iCadeManager.iCadeState.Down) {
            m_direction.y = -1;
        }

        if (buttonValue == F84iCadeManager.iCadeState.Left || buttonValue == F84iCadeManager.iCadeState.Down_Left || buttonValue == F84iCadeManager.iCadeState.Up_Left) {
            m_direction.x = -1;
        }
        else if (buttonValue == F84iCadeManager.iCadeState.Right || buttonValue == F84iCadeManager.iCadeState.Down_Right || buttonValue == F84iCadeManager.iCadeState.Up_Right) {
            m_direction.x = 1;
        }
    }

    /// <summary>
    /// Skill face buttons fire on release, not on press. Y_Right, X_Left, B_Up and A_Down map to
    /// skill buttons 3, 2, 1 and 0, each guarded by the list count. L2 triggers pause through the
    /// HudPanel under GameplayPanel.
    /// </summary>
    private void HandleICadeButtonUp(F84iCadeManager.iCadeState buttonValue) {
        if (buttonValue == F84iCadeManager.iCadeState.R1) {
            OnBasicAttackUp();
        }
        else if (buttonValue == F84iCadeManager.iCadeState.Y_Right) {
			if(m_skillButtons.Count > 3) {
                OnSkillButtonPressed(m_skillButtons[3]);
			}
        } else if (buttonValue == F84iCadeManager.iCadeState.X_Left) {
			if(m_skillButtons.Count > 2){
                OnSkillButtonPressed(m_skillButtons[2]);
			}
        } else if (buttonValue == F84iCadeManager.iCadeState.B_Up) {
			if(m_skillButtons.Count > 1){
                OnSkillButtonPressed(m_skillButtons[1]);
			}
        } else if (buttonValue == F84iCadeManager.iCadeState.A_Down) {
			if(m_skillButtons.Count > 0){
                OnSkillButtonPressed(m_skillButtons[0]);
			}
		}
        else if (buttonValue == F84iCadeManager.iCadeState.L2) {
			PanelManager.Instance.GetPanel("GameplayPanel").GetComponentInChildren<HudPanel>().OnPauseButtonPressed();
        }


        // Releasing any direction with a vertical part zeroes y, even if another held button still
        // points that way.
        if (buttonValue == F84iCadeManager.iCadeState.Up_Right || buttonValue == F84iCadeManager.iCadeState.Up_Left || buttonValue == F84iCadeManager.iCadeState.Up || buttonValue == F84iCadeManager.iCadeState.Down_Left || buttonValue == F84iCadeManager.iCadeState.Down_Right || buttonValue == F84iCadeManager.iCadeState.Down) {
            m_direction.y = 0;
        }

        if (buttonValue == F84iCadeManager.iCadeState.Left || buttonValue == F84iCadeManager.iCadeState.Down_Left || buttonValue == F84iCadeManager.iCadeState.Up_Left || buttonValue == F84iCadeManager.iCadeState.Right || buttonValue == F84iCadeManager.iCadeState.Down_Right || buttonValue == F84iCadeManager.iCadeState.Up_Right) {
            m_direction.x = 0;
        }
    }

    /// <summary>
    /// This runs every frame, so an idle frame sends a zero vector and the character gets a zero
    /// desired direction. Like the iCade path, the number keys bounds-check their m_skillButtons
    /// index.
    /// </summary>
    private void Update() {
        // Normalizing turns a diagonal (1, 1) into about (0.707, 0.707), so diagonals are no
        // faster than straight moves.
        OnJoystickMovement(m_direction.normalized);

        // Space mirrors R1: key down starts the basic attack and key up ends it.
        if (Input.GetKeyDown(KeyCode.Space)) {
            OnBasicAttackDown();
        }
        if (Input.GetKeyUp(KeyCode.Space)) {
            OnBasicAttackUp();
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) && m_skillButtons.Count > 0) {
            OnSkillButtonPressed(m_skillButtons[0]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && m_skillButtons.Count > 1) {
            OnSkillButtonPressed(m_skillButtons[1]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) && m_skillButtons.Count > 2) {
            OnSkillButtonPressed(m_skillButtons[2]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) && m_skillButtons.Count > 3) {
            OnSkillButtonPressed(m_skillButtons[3]);
        }
    }
	
	/// <summary>
	/// Uses the first skill not named with "Spawn" for the basic attack button, then maps button i
	/// to skill i + 1. With 4 skills and 4 buttons, buttons 0 to 2 show skills 1 to 3, and button 3
	/// is hidden because 3 &gt;= 4 - 1. A button whose skill name contains "Spawn" is hidden as
	/// well.
	/// </summary>
	public void UpdateSkillButtons() {
        if (m_gameplayManager == null) {
            return;
        }

		int normalSkillIndex = GetFirstNormalSkillIndex (m_gameplayManager.PlayerCharacter);
        Skill basicAttackSkill = m_gameplayManager.PlayerCharacter.Skills[normalSkillIndex];
            m_basicAttackSkillButton.Setup(basicAttackSkill, normalSkillIndex);
			m_basicAttackSkillName = basicAttackSkill.SkillName;
			m_basicAttackTextureSwapper.SetHero(m_gameplayManager.PlayerCharacter.CharacterClass);

		int skillButtonCount = m_skillButtons.Count;
		int skillCount = m_gameplayManager.PlayerCharacter.Skills.Count;
		for (int i = 0; i < skillButtonCount; i++) {
			SkillButton skillButton = m_skillButtons[i];
			if(i >= skillCount-1) {
				skillButton.gameObject.SetActive(false);
				continue;
			}

			skillButton.gameObject.SetActive(true);
            Skill skill = m_gameplayManager.PlayerCharacter.Skills[i + 1];
            if (skill.SkillName.Contains("Spawn")) {
                skillButton.gameObject.SetActive(false);
                continue;
            }
            else {
                skillButton.Setup(skill, i + 1);
            }
		}
	}

    /// <summary>
    /// Returns the index of the first skill whose name does not contain "Spawn", or -1 when every
    /// skill does or the list is empty.
    /// </summary>
    private int GetFirstNormalSkillIndex(Character character) {
        int count = character.Skills.Count;
        for (int i = 0; i < count; i++) {
            Skill skill = character.Skills[i];
            if (skill.SkillName.Contains("Spawn")) {
                continue;
            }
            return i;
        }
        return -1;
    }

	/// <summary>
	/// Maps stick x to world x and stick y to world z, then rotates the result by the main camera,
	/// so pushing up moves the character away from the camera. Zeroing y and renormalizing removes
	/// the camera's tilt, and Vector3.Normalize leaves a zero input at zero.
	/// </summary>
	private void OnJoystickMovement (Vector2 joystickPosition) {
		if (m_gameplayManager == null) {
			return;
		}

        Vector3 newDirection = new Vector3(joystickPosition.x, 0f, joystickPosition.y);

        Quaternion rotation = Camera.main.transform.rotation;
        newDirection = rotation * newDirection;
        newDirection.y = 0;
        newDirection.Normalize();

        GameplayManager.Instance.PlayerCharacter.DesireDirection(newDirection);
	}

    private void OnBasicAttackButtonPressed() {
        if (m_gameplayManager == null) {
            return;
        }
        if (!m_basicAttackSkillButton.IsReady()) {
            return;
        }

        m_gameplayManager.ActivatePlayerSkill(m_basicAttackSkillName);
	}

    /// <summary>
    /// Ignores inactive buttons, such as those hidden for "Spawn" skills or missing slots, and
    /// buttons that are not ready. Otherwise it looks up the skill by the button's Index and
    /// activates it by name.
    /// </summary>
    private void OnSkillButtonPressed(SkillButton skillButton) {
        if (m_gameplayManager == null) {
            return;
        }
        if (!skillButton.gameObject.activeInHierarchy) {
            return;
        }
        if (!skillButton.IsReady()) {
            return;
        }

        Skill skill = GameplayManager.Instance.PlayerCharacter.Skills[skillButton.Index];
        m_gameplayManager.ActivatePlayerSkill(skill.SkillName);
	}

    /// <summary>
    /// Activates the basic attack and then marks its start on the character.
    /// </summary>
    private void OnBasicAttackDown() {
        if (m_gameplayManager == null) {
            return;
        }
        if (!m_basicAttackSkillButton.IsReady()) {
            return;
        }

        m_gameplayManager.ActivatePlayerSkill(m_basicAttackSkillName);
        m_gameplayManager.PlayerCharacter.DesireAttackStartIndex(m_basicAttackSkillName);
	}

    /// <summary>
    /// No readiness check here, so once a manager exists a release always reaches the character as
    /// an end signal.
    /// </summary>
    private void OnBasicAttackUp() {
        if (m_gameplayManager == null) {
            return;
        }

        m_gameplayManager.PlayerCharacter.DesireAttackEndIndex(m_basicAttackSkillName);
    }

	/// <summary>
	/// Clears the static reference so Instance does not return a destroyed panel.
	/// </summary>
	public void OnDestroy() {
		m_instance = null;
	}
}
