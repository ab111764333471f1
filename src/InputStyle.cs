/*
 * Holds the key bindings as static fields that other scripts read, plus serialized per-instance
 * copies for the inspector. At Start the component either pushes its inspector keys into the
 * statics or copies the statics back into its fields, so the inspector matches the bindings in
 * use.
 */
using UnityEngine;

public class InputStyle : MonoBehaviour
{
    [SerializeField]
    private KeyCode _upKey = KeyCode.Z;
    [SerializeField]
    private KeyCode _downKey = KeyCode.S;
    [SerializeField]
    private KeyCode _leftKey = KeyCode.Q;
    [SerializeField]
    private KeyCode _rightKey = KeyCode.D;

    [SerializeField]
    private KeyCode _jumpKey = KeyCode.Space;
    [SerializeField]
    private KeyCode _runKey = KeyCode.LeftShift;
    [SerializeField]
    private KeyCode _useKey = KeyCode.E;
    [SerializeField]
    private KeyCode _quickViewKey = KeyCode.Tab;
    [SerializeField]
    private KeyCode _escapeKey = KeyCode.Escape;

    #region Values
    /// <summary>
    /// Being static, these are shared by every script and keep their values when a scene reloads;
    /// Pause.SetAzerty and SetQwerty write them directly.
    /// </summary>
    public static KeyCode UpKey = KeyCode.Z;
    public static KeyCode DownKey = KeyCode.S;
    public static KeyCode LeftKey = KeyCode.Q;
    public static KeyCode RightKey = KeyCode.D;

    public static KeyCode JumpKey = KeyCode.Space;
    public static KeyCode RunKey = KeyCode.LeftShift;
    public static KeyCode UseKey = KeyCode.E;
    public static KeyCode QuickViewKey = KeyCode.Tab;
    public static KeyCode EscapeKey = KeyCode.Escape;
    #endregion

    [Space]
    [SerializeField]
    private bool overrideKeysOnStart;

    // Start is called before the first frame update
    void Start()
    {
        // Without the override the statics keep any values set earlier, for example by Pause's
        // layout buttons.
        if (overrideKeysOnStart)
            OverrideKeyValues();
        else
            RevertKeyValues();
    }

    public void OverrideKeyValues()
    {
        UpKey = _upKey;
        DownKey = _downKey;
        LeftKey = _leftKey;
        RightKey = _rightKey;
        JumpKey = _jumpKey;
        RunKey = _runKey;
        UseKey = _useKey;
        QuickViewKey = _quickViewKey;
        EscapeKey = _escapeKey;
    }

    public void RevertKeyValues()
    {
        _upKey = UpKey;
        _downKey = DownKey;
        _leftKey = LeftKey;
        _rightKey = RightKey;
        _jumpKey = JumpKey;
        _runKey = RunKey;
        _useKey = UseKey;
        _quickViewKey = QuickViewKey;
        _escapeKey = EscapeKey;
    }

    public void SetDirectionKeyValue(int direction, KeyCode newKeyCode)
    {
        // Directions run clockwise from 0 = up to 3 = left; other values change nothing, and only
        // the static bindings change, not the serialized copies.
        switch (direction)
        {
            case 0:
                UpKey = newKeyCode;
                break;
            case 1:
                RightKey = newKeyCode;
                break;
            case 2:
                DownKey = newKeyCode;
                break;
            case 3:
                LeftKey = newKeyCode;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
