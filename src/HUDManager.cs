/*
 * Shows the timer and score text and fades a quick-view panel in while the quick-view key is held.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class HUDManager : MonoBehaviour
{
    public static HUDManager instance;

    private GameManager game;
    private TimerManager timer;

    [SerializeField]
    private TextMeshProUGUI timerText;
    public string TimerString
    {
        // The getter reads from TimerManager while the setter only writes the label, so a value
        // set here is not what the getter returns.
        get { return timer.TimeStringFormat; }
        set
        {
            timerText.text = value;
        }
    }

    [SerializeField]
    private TextMeshProUGUI scoreText;
    public int Score
    {
        get { return game.GameScore; }
        set
        {
            scoreText.text = value.ToString();
        }
    }

    [SerializeField]
    private CanvasGroup quickView;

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
        timer = TimerManager.instance;
        game = GameManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(InputStyle.QuickViewKey))
        {
            // Killing the running fade first stops a quick press and release from leaving two
            // opposing tweens on the panel.
            quickView.DOKill();
            quickView.DOFade(1, .15f);
        }
        if (Input.GetKeyUp(InputStyle.QuickViewKey))
        {
            quickView.DOKill();
            quickView.DOFade(0, .15f);
        }
    }
}
