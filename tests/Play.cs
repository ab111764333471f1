using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, as in Unity, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes and drives them with the host's own typed lines.
/// </summary>
static class Play
{
    /// <summary>
    /// Loads the menu with the state that Unity keeps across loads reset.
    /// </summary>
    public static void Menu(int seed = 1)
    {
        Time.timeScale = 1;
        Engine.QuitRequested = false;
        InputStyle.UpKey = KeyCode.Z;
        InputStyle.LeftKey = KeyCode.Q;
        Host.Start(seed);
    }

    public static void Level(int seed = 1)
    {
        Menu(seed);
        Do("click Play");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    /// <summary>
    /// Clicks the shown Quit button, then the shown Menu button, which returns to the menu with
    /// time running.
    /// </summary>
    public static void QuitThenBackToMenu()
    {
        Do("click Quit");
        Assert.True(Engine.QuitRequested);
        Engine.QuitRequested = false;
        Do("click Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static bool Glows(Component obj) => obj.GetComponent<Renderer>().materials[0].IsKeywordEnabled("_EMISSION");

    public static Transform Player => GameObject.Find("Player").transform;

    /// <summary>
    /// Presses the box button from beside it and returns the spawned box once it has landed.
    /// </summary>
    public static PackageOpenable SpawnBox()
    {
        Do("+Q", "wait 1", "-Q", "E", "wait 1");
        return Object.FindObjectsOfType<PackageOpenable>().Last(box => box.name == "Box(Clone)");
    }

    /// <summary>
    /// Puts a stored item of this colour where the player would have thrown it.
    /// </summary>
    public static OrderObject Throw(OrderItem.ColorType type, Vector3 position)
    {
        OrderObject item = Object.FindObjectsOfType<OrderObject>().First(i => i.data.Type == type && i.transform.position.z < 0);
        item.transform.position = position;
        Do("wait 0.1");
        return item;
    }
}
