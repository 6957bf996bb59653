/*
 * Turns arrow and letter keys into arcade controller events. A single instance, kept across
 * scenes, polls the keys each frame, but only while SetIsActive has switched polling on. The held
 * arrows combine into one stick state, and a change of state raises buttonUp for the old state,
 * then buttonDown for the new one. Each mapped button key raises its own down and up events. The
 * events are static, so listeners subscribe without the instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arcade controller input. The controller's stick arrives as the arrow keys (two held arrows make
/// a diagonal) and its buttons as keys: ButtonA Return, A_Down Z, B_Up X, X_Left C, Y_Right V,
/// R1 R, L2 L, SPACE Space. Each change raises buttonDown or buttonUp.
/// </summary>
public class F84iCadeManager : MonoBehaviour
{
    public enum iCadeState
    {
        None,
        Up,
        Down,
        Left,
        Right,
        Up_Right,
        Up_Left,
        Down_Left,
        Down_Right,
        ButtonA,
        A_Down,
        B_Up,
        X_Left,
        Y_Right,
        R1,
        L2,
        SPACE
    }

    /// <summary>
    /// Both events use this handler, which receives the state that changed.
    /// </summary>
    public delegate void iCadeButtonHandler(iCadeState buttonValue);
    public static event iCadeButtonHandler buttonDown;
    public static event iCadeButtonHandler buttonUp;

    private static readonly Dictionary<KeyCode, iCadeState> s_buttons = new Dictionary<KeyCode, iCadeState>
    {
        { KeyCode.Return, iCadeState.ButtonA },
        { KeyCode.Z, iCadeState.A_Down },
        { KeyCode.X, iCadeState.B_Up },
        { KeyCode.C, iCadeState.X_Left },
        { KeyCode.V, iCadeState.Y_Right },
        { KeyCode.R, iCadeState.R1 },
        { KeyCode.L, iCadeState.L2 },
        { KeyCode.Space, iCadeState.SPACE }
    };

    private static F84iCadeManager s_instance;
    private static bool s_isActive;
    /// <summary>
    /// The stick state last reported, compared against each frame's reading.
    /// </summary>
    private iCadeState m_stick = iCadeState.None;

    /// <summary>
    /// Repeat calls do nothing once the instance exists.
    /// </summary>
    public static void InitializeICade()
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("F84iCadeManager");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<F84iCadeManager>();
        }
    }

    public static void SetIsActive(bool isActive)
    {
        s_isActive = isActive;
    }

    private void Update()
    {
        // While inactive nothing is read, and the last stick state is kept.
        if (!s_isActive)
        {
            return;
        }

        // Going from Up to Up_Right raises buttonUp(Up), then buttonDown(Up_Right); going to None
        // raises only the up event.
        iCadeState stick = ReadStick();
        if (stick != m_stick)
        {
            if (m_stick != iCadeState.None)
            {
                Raise(buttonUp, m_stick);
            }
            m_stick = stick;
            if (stick != iCadeState.None)
            {
                Raise(buttonDown, stick);
            }
        }

        foreach (KeyValuePair<KeyCode, iCadeState> button in s_buttons)
        {
            if (Input.GetKeyDown(button.Key))
            {
                Raise(buttonDown, button.Value);
            }
            if (Input.GetKeyUp(button.Key))
            {
                Raise(buttonUp, button.Value);
            }
        }
    }

    private static iCadeState ReadStick()
    {
        bool up = Input.GetKey(KeyCode.UpArrow);
        bool down = Input.GetKey(KeyCode.DownArrow);
        bool left = Input.GetKey(KeyCode.LeftArrow);
        bool right = Input.GetKey(KeyCode.RightArrow);

        // Diagonals are checked first, then single arrows. Up wins over down when both are held,
        // so up, down and left together read as Up_Left.
        if (up && right) return iCadeState.Up_Right;
        if (up && left) return iCadeState.Up_Left;
        if (down && left) return iCadeState.Down_Left;
        if (down && right) return iCadeState.Down_Right;
        if (up) return iCadeState.Up;
        if (down) return iCadeState.Down;
        if (left) return iCadeState.Left;
        if (right) return iCadeState.Right;
        return iCadeState.None;
    }

    /// <summary>
    /// Skips the call when no listener is subscribed.
    /// </summary>
    private static void Raise(iCadeButtonHandler handler, iCadeState state)
    {
        if (handler != null)
        {
            handler(state);
        }
    }
}
