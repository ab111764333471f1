/*
 * Points the player at the next packing step: GuideTo lights the lamp object for that step, turns
 * the others off and shows the matching hint text.
 */
using UnityEngine;
using TMPro;

public class Guide : MonoBehaviour
{
    public static Guide instance;


    [SerializeField]
    private GameObject boxButtonLamp;
    [SerializeField]
    private GameObject boxAreaLamp;
    [SerializeField]
    private GameObject screenAreaLamp;
    [SerializeField]
    private GameObject exitAreaLamp;

    [Space]
    [SerializeField]
    private TextMeshProUGUI guideText;
    [SerializeField]
    private string boxButtonTxt = "Get a new box with this button";
    [SerializeField]
    private string boxAreaTxt = "Bring the box to its position and press to get a package order";
    [SerializeField]
    private string screenAreaTxt = "Fulfill this order by bringing the correct items from behind you to the package";
    [SerializeField]
    private string exitAreaTxt = "Your package is done, bring it to the shipping area";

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

    /// <summary>
    /// Index 0 is the box button, 1 the box area, 2 the order screen and 3 the exit area. Any other
    /// value turns every lamp off and leaves the text as it was. GameManager.NewRound calls this
    /// with 0.
    /// </summary>
    public void GuideTo(int index)
    {
        boxButtonLamp.SetActive(index == 0);
        boxAreaLamp.SetActive(index == 1);
        screenAreaLamp.SetActive(index == 2);
        exitAreaLamp.SetActive(index == 3);

        if (index == 0)
            guideText.text = boxButtonTxt;
        if (index == 1)
            guideText.text = boxAreaTxt;
        if (index == 2)
            guideText.text = screenAreaTxt;
        if (index == 3)
            guideText.text = exitAreaTxt;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
