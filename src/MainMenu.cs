using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons; scene 1 is the one loaded to play.
/// </summary>
public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Play()
    {
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
