/*
 * Runs the game flow for the scene. It collects the other managers' instances in Start, starts the
 * timer and the first round, counts rounds in DoneAmount and, when the timer ends, freezes time
 * and shows the end screen with the combined score. GameScore's setter forwards every change to
 * the HUD.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    private TimerManager timer;
    private HUDManager hud;
    private StorageManager storage;
    private Pause pause;

    public PlayerController player;

    [SerializeField]
    private int gameScore;
    public int GameScore
    {
        get { return gameScore; }
        set
        {
            gameScore = value;
            // hud is assigned in Start just before GameScore = 0, so setting the score any earlier
            // would dereference a null hud.
            hud.Score = gameScore;
        }
    }

    private float timeScale = 1;


    [SerializeField] private GameObject endScreenUI;
    [SerializeField] private TextMeshProUGUI finalScoreTxt;
    [SerializeField] private TextMeshProUGUI scoreTxt;

    [SerializeField] private TextMeshProUGUI orderAmountTxt;
    public int DoneAmount;

    public UnityEngine.Events.UnityEvent OnNewRound;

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
        pause = Pause.instance;
        timer = TimerManager.instance;
        hud = HUDManager.instance;
        storage = StorageManager.instance;
        GameScore = 0;
        endScreenUI.SetActive(false);
        player = GameObject.FindObjectOfType<PlayerController>();
    }

    public void StartGame()
    {
        TimerStart();
        NewRound();
        // NewRound increments DoneAmount, so resetting it afterwards leaves the opening round at 0
        // and only later rounds raise the count.
        DoneAmount = 0;
    }

    public void TimerStart()
    {
        timer.StartTimer();
    }

    public void TimerEnd()
    {
        // The current scale is saved so BackToMenu and Restart can restore it; if TimerEnd never
        // ran they restore the initial 1.
        timeScale = Time.timeScale;
        Time.timeScale = 0;
        Pause.instance.CanPause = false;

        endScreenUI.SetActive(true);
        scoreTxt.text = GameScore.ToString();
        orderAmountTxt.text = DoneAmount.ToString();
        // The final score is score times rounds, e.g. a score of 40 over 3 rounds shows 120.
        finalScoreTxt.text = (GameScore * DoneAmount).ToString();
    }

    public void NewRound()
    {
        OnNewRound.Invoke();
        storage.SpawnNewRound();
        DoneAmount++;
        Guide.instance.GuideTo(0);
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = timeScale;
    }

    public void Restart()
    {
        Time.timeScale = timeScale;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ForceQuit()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
