/*
 * Runs the pause menu. StartPause and EndPause save and restore Time.timeScale and show or hide
 * the pause and options screens. Update toggles between them on the Escape key, and the layout
 * buttons rewrite InputStyle's movement keys. Any StartPause or EndPause call raises
 * sameFrameChange, and every Update clears it at its end, so a menu-button call and an Escape
 * press in the same frame do not both toggle.
 */
using UnityEngine;
using DG.Tweening;

public class Pause : MonoBehaviour
{
    public static Pause instance;

    [SerializeField]
    private GameObject pauseScreen;
    [SerializeField]
    private GameObject optionScreen;

    public bool Paused;
    public bool CanPause = true;
    private float originalTimeScale;

    [SerializeField]
    private CanvasGroup azertyButton;
    [SerializeField]
    private CanvasGroup qwertyButton;

    private bool sameFrameChange;

    void Awake()
    {
        if (instance) { }
        else
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void StartPause()
    {
        // Set before the early returns, so even a refused call skips an Escape press in this frame.
        sameFrameChange = true;
        if (Paused)
            return;
        // GameManager.TimerEnd clears CanPause, after which pausing does nothing, and neither does
        // unpausing below.
        if (!CanPause)
            return;

        originalTimeScale = Time.timeScale;
        Time.timeScale = 0;
        Paused = true;
        pauseScreen.SetActive(true);

        Debug.Log("Pause");

        // The button for the active layout is the dimmed one: UpKey Z means AZERTY is in use.
        if (InputStyle.UpKey == KeyCode.Z)
        {
            azertyButton.alpha = .75f;
            qwertyButton.alpha = 1f;
        }
        else
        {
            azertyButton.alpha = 1f;
            qwertyButton.alpha = .75f;
        }
    }

    public void SetAzerty()
    {
        InputStyle.UpKey = KeyCode.Z;
        InputStyle.DownKey = KeyCode.S;
        InputStyle.RightKey = KeyCode.D;
        InputStyle.LeftKey =KeyCode.Q;

        azertyButton.alpha = .75f;
        qwertyButton.alpha = 1f;
    }

    public void SetQwerty()
    {
        InputStyle.UpKey = KeyCode.W;
        InputStyle.DownKey = KeyCode.S;
        InputStyle.RightKey = KeyCode.D;
        InputStyle.LeftKey = KeyCode.A;

        azertyButton.alpha = 1f;
        qwertyButton.alpha = .75f;
    }

    public void EnterOptions()
    {
        pauseScreen.SetActive(false);
        optionScreen.SetActive(true);
    }

    public void LeaveOptions()
    {
        pauseScreen.SetActive(true);
        optionScreen.SetActive(false);
    }

    public void ForceQuit()
    {
        Application.Quit();
    }
    public void BackToMenu()
    {
        GameManager.instance.BackToMenu();
    }

    public void EndPause()
    {
        sameFrameChange = true;
        if (!Paused)
            return;
        // With CanPause false the game stays paused and timeScale is not restored.
        if (!CanPause)
            return;

        Time.timeScale = originalTimeScale;
        Paused = false;
        pauseScreen.SetActive(false);
        optionScreen.SetActive(false);

        Debug.Log("Unpause");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(InputStyle.EscapeKey))
        {
            // Drops an Escape press in the frame of a button-driven change.
            if (sameFrameChange)
            {
                sameFrameChange = false;
                return;
            }

            Debug.Log("Pressed Escape");

            // Either call raises sameFrameChange, which the reset below clears before the next
            // frame.
            if (!Paused)
                StartPause();
            else
                EndPause();
        }
        // The flag holds for this frame only, so the next Escape press is not dropped.
        sameFrameChange = false;
    }
}
