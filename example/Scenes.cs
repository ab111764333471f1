/*
 * Builds the two scenes in code. Register maps build index 0 to Menu and 1 to Level, and
 * Engine.LoadScene runs the matching builder only after destroying the old scene. Each builder
 * makes objects with Make, adds the game's scripts, and fills their private serialized fields by
 * name through Inspector.Set. A Set name that matches no field throws MissingFieldException. Awake
 * and Start are sent only after the builder returns, so every field and listener is in place
 * before any script wakes. Objects made with Engine.Prefab stay out of the scene roots and serve
 * only as templates.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the menu (build index 0) and the level (build index 1) as Unity's scenes would hold them:
/// plain objects with the game's scripts, their serialized fields and their event listeners.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The colour of each OrderItem.ColorType, in its order.
    /// </summary>
    static readonly Color[] itemColors = { Color.red, Color.blue, Color.green, Color.cyan, Color.yellow, Color.magenta, Color.white, Color.gray, new Color(.15f, .15f, .15f, 1) };

    /// <summary>
    /// This must run before the first Engine.LoadScene, because LoadScene looks the builder up by
    /// index. Registering an index again replaces its builder.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Level);
    }

    public static void Menu()
    {
        // The menu buttons are children of the Main Menu object, so Host's click command reaches
        // them by these names.
        MainMenu menu = Make("Main Menu").AddComponent<MainMenu>();
        MakeButton("Play", menu.gameObject, menu.Play);
        MakeButton("Quit", menu.gameObject, menu.Quit);
        GameObject item = Make("Display Item", null, new Vector3(0, 1, 3));
        Paint(item, new Color(.6f, .4f, .2f, 1));
        item.AddComponent<MenuRotateItem>();
    }

    public static void Level()
    {
        GameObject cam = Make("Camera", null, new Vector3(0, 3, -4));
        Make("Input Style").AddComponent<InputStyle>();

        GameObject hud = Make("HUD");
        TextMeshProUGUI timerText = MakeText("Timer", hud);
        TextMeshProUGUI scoreText = MakeText("Score", hud);
        // Quick View starts fully transparent.
        CanvasGroup quickView = Make("Quick View", hud).AddComponent<CanvasGroup>();
        quickView.alpha = 0;
        // Set returns its target, so the HUDManager field assignments chain on one line.
        hud.AddComponent<HUDManager>().Set("timerText", timerText).Set("scoreText", scoreText).Set("quickView", quickView);
        hud.AddComponent<TimerManager>();

        GameObject endScreen = Make("End Screen", hud);
        // GameManager, HUDManager, TimerManager and Pause all sit on the HUD object.
        GameManager game = hud.AddComponent<GameManager>().Set("endScreenUI", endScreen)
            .Set("scoreTxt", MakeText("End Score", endScreen)).Set("orderAmountTxt", MakeText("Orders Done", endScreen)).Set("finalScoreTxt", MakeText("Final Score", endScreen));
        // The names Menu and Quit are used again under Pause Screen, so a name alone does not say
        // which screen a click reaches.
        MakeButton("Restart", endScreen, game.Restart);
        MakeButton("Menu", endScreen, game.BackToMenu);
        MakeButton("Quit", endScreen, game.ForceQuit);

        Pause pause = hud.AddComponent<Pause>();
        GameObject pauseScreen = Make("Pause Screen", hud);
        MakeButton("Resume", pauseScreen, pause.EndPause);
        MakeButton("Options", pauseScreen, pause.EnterOptions);
        MakeButton("Menu", pauseScreen, pause.BackToMenu);
        MakeButton("Quit", pauseScreen, pause.ForceQuit);
        GameObject optionScreen = Make("Options Screen", hud);
        CanvasGroup azerty = MakeButton("AZERTY", optionScreen, pause.SetAzerty).AddComponent<CanvasGroup>();
        CanvasGroup qwerty = MakeButton("QWERTY", optionScreen, pause.SetQwerty).AddComponent<CanvasGroup>();
        MakeButton("Back", optionScreen, pause.LeaveOptions);
        pause.Set("pauseScreen", pauseScreen).Set("optionScreen", optionScreen).Set("azertyButton", azerty).Set("qwertyButton", qwerty);
        // Both screens are deactivated after their buttons and fields are set. They start hidden,
        // and Awaken skips inactive objects.
        pauseScreen.SetActive(false);
        optionScreen.SetActive(false);

        Guide guide = Make("Guide").AddComponent<Guide>().Set("guideText", MakeText("Guide Text", hud))
            .Set("boxButtonLamp", Lamp("Box Button Lamp", new Vector3(-1.5f, 1.5f, 0))).Set("boxAreaLamp", Lamp("Box Area Lamp", new Vector3(0, 1.5f, 3)))
            .Set("screenAreaLamp", Lamp("Screen Lamp", new Vector3(0, 3.5f, 7))).Set("exitAreaLamp", Lamp("Shipping Lamp", new Vector3(0, 1.5f, 5.5f)));
        GameObject startPanel = Make("Start Panel", hud);
        // Listeners run in the order given, so StartGame runs before the Start panel is hidden.
        MakeButton("Start", startPanel, game.StartGame, () => startPanel.SetActive(false));

        GameObject player = Make("Player");
        CharacterController body = player.AddComponent<CharacterController>();
        // A centre of 1 with a height of 2 puts the controller's bottom at 1 − 2/2 = 0, on the
        // player's feet.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(.6f, 2, .6f);
        GameObject model = Make("Model", player);
        Paint(model, Color.blue);
        model.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().State("Move", "MOVING")
            .State("Jump", "JUMP", .5f, "ResetJumpBool", "Move").State("Use", "USING", .5f, "ResetUseBool", "Move")
            .Transition("Move", "Jump", "Jump").Transition("Move", "Use", "Use");
        model.AddComponent<DeliveryAnimatorInterface>().Set("controller", body);
        GameObject finder = Make("Usable Finder", player);
        // The finder is a 2×2×2 trigger. Solid raises its centre to y 1, so it spans y 0 to 2
        // around the player.
        Solid(finder, new Vector3(2, 2, 2), true);
        finder.AddComponent<PlayerUsableFinder>().Set("playerPosition", player.transform);
        GameObject holdPoint = Make("Hold Point", player, new Vector3(0, 1, .6f));
        player.AddComponent<PlayerController>().Set("followingCam", cam.transform).Set("holdPosition", holdPoint.transform);

        // The box is a template. Its Content children sit at y 0, 0.1, 0.2, 0.3 and 0.4.
        // Engine.Clone remaps the objectsInside entries to each copy's own children.
        GameObject box = Engine.Prefab("Box");
        box.AddComponent<Animator>().runtimeAnimatorController = LidController();
        List<GameObject> contents = new List<GameObject>();
        for (int i = 0; i < 5; i++)
            contents.Add(Paint(Make("Content " + i, box, new Vector3(0, .1f * i, 0)), Color.white));
        box.AddComponent<PackageOpenable>().Set("objectsInside", contents);
        Pickable(box, new Color(.6f, .4f, .2f, 1), .5f);

        GameObject spawner = Make("Box Spawner", null, new Vector3(0, 2.5f, 1.2f));
        Paint(spawner, Color.gray).AddComponent<Animator>().runtimeAnimatorController = LidController();
        spawner.AddComponent<PackageOpenable>();
        // The spawn point is 0.5 below the spawner, so it is at world y 2.0 (2.5 − 0.5).
        BoxSpawner boxSpawner = spawner.AddComponent<BoxSpawner>().Set("boxPrefab", box).Set("boxSpawnPosition", Make("Spawn Point", spawner, new Vector3(0, -.5f, 0)).transform);
        // The Box Button first spawns a box, then moves the guide to step 1.
        UsableButton("Box Button", new Vector3(-1.5f, 0, 0), Color.red, boxSpawner.SpawnBox, () => guide.GuideTo(1));

        GameObject screen = Make("Order Screen", null, new Vector3(0, 2, 7));
        GameObject row = Engine.Prefab("Order Row");
        row.AddComponent<CanvasGroup>();
        // The row is a template that holds its own colour swatch, two texts and a tick image.
        row.AddComponent<DisplayOrderElement>().Set("itemShower", Make("Item Colour", row).AddComponent<Image>())
            .Set("amountNeededText", MakeText("Needed", row)).Set("currentAmountText", MakeText("Given", row)).Set("confirmationTick", Make("Tick", row).AddComponent<Image>());
        GeneratePackageOrder generator = screen.AddComponent<GeneratePackageOrder>();
        Image validIndicator = Make("Valid Indicator", screen).AddComponent<Image>();
        // The indicator starts red, which matches the invalidColor given to the displayer.
        validIndicator.color = Color.red;
        OrderDisplayer displayer = screen.AddComponent<OrderDisplayer>().Set("elementPrefab", row).Set("contentLayout", Make("Content", screen).transform)
            .Set("screenWipe", Make("Screen Wipe", screen).AddComponent<Image>()).Set("validIndicator", validIndicator).Set("validColor", Color.green).Set("invalidColor", Color.red);
        generator.OnOrderFilled.AddListener(() => guide.GuideTo(3));
        GameObject orderButtonObject = UsableButton("Order Button", new Vector3(1.5f, 0, 0), Color.green);
        OrderGetButton orderButton = orderButtonObject.AddComponent<OrderGetButton>().Set("orderGenerator", generator);
        // The OrderGetButton is added after UsableButton returns, so its use listener is attached
        // here. The lambda captures the component and calls AskForOrder(false).
        orderButtonObject.GetComponent<UsableObject>().OnUse.AddListener(() => orderButton.AskForOrder(false));

        GameObject boxArea = Make("Box Area", null, new Vector3(0, 0, 3));
        Solid(boxArea, new Vector3(5, 2, 2), true);
        boxArea.AddComponent<PackageAssembler>().Set("displayer", displayer).Set("boxSnapPosition", Make("Snap Point", boxArea).transform);

        GameObject shipping = Make("Shipping Area", null, new Vector3(0, 0, 5.5f));
        Solid(shipping, new Vector3(2, 2, 2), true);
        // With the area at z 5.5, the shown point lands at z 6.5 and the hidden point at z 8.5,
        // both at y 0.5.
        shipping.AddComponent<PackageReceiver>().Set("shownPosition", Make("Shown Point", shipping, new Vector3(0, .5f, 1)).transform)
            .Set("hiddenPosition", Make("Hidden Point", shipping, new Vector3(0, .5f, 3)).transform);

        GameObject storage = Make("Storage");
        List<GameObject> itemPrefabs = new List<GameObject>();
        // The loop index is cast to OrderItem.ColorType, so itemColors must list colours in the
        // enum's order. Each prefab's name is the enum name followed by " Item".
        for (int type = 0; type < itemColors.Length; type++)
        {
            GameObject item = Engine.Prefab((OrderItem.ColorType)type + " Item");
            item.AddComponent<OrderObject>().data = new OrderItem { Type = (OrderItem.ColorType)type, Amount = 1 };
            itemPrefabs.Add(Pickable(item, itemColors[type], .4f));
        }
        // This makes 27 markers, nine types times three. i % 9 steps x from −2 to 2 by 0.5, and i
        // / 9 picks a row at z −2, −3 or −4. For example, i = 10 gives x −1.5 and z −3.
        for (int i = 0; i < itemColors.Length * 3; i++)
            Make("Position Marker", storage, new Vector3(-2 + .5f * (i % 9), 0, -2 - i / 9)).AddComponent<PositionMarker>();
        storage.AddComponent<StorageManager>().Set("objectPrefabs", itemPrefabs).Set("amountByType", 3);
    }

    /// <summary>
    /// SetParent with false keeps local values, so localPosition is relative to the parent. It
    /// defaults to the origin.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 localPosition = default)
    {
        GameObject obj = new GameObject(name);
        if (parent != null) obj.transform.SetParent(parent.transform, false);
        obj.transform.localPosition = localPosition;
        return obj;
    }

    static GameObject Paint(GameObject obj, Color color)
    {
        // The colour goes into the first material's _Color, which Host.Look reads back.
        obj.AddComponent<Renderer>().materials[0].SetColor("_Color", color);
        return obj;
    }

    static void Solid(GameObject obj, Vector3 size, bool trigger = false)
    {
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = size;
        // The centre is raised by half the height, so the box runs from the object's origin up to
        // size.y.
        collider.center = new Vector3(0, size.y / 2, 0);
        collider.isTrigger = trigger;
    }

    static GameObject Lamp(string name, Vector3 position)
    {
        GameObject lamp = Paint(Make(name, null, position), Color.yellow);
        // Lamps start inactive and stay hidden until something activates them.
        lamp.SetActive(false);
        return lamp;
    }

    static TextMeshProUGUI MakeText(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    static GameObject MakeButton(string name, GameObject parent, params UnityAction[] onClick)
    {
        GameObject button = Make(name, parent);
        // The Image gives the button a graphic before the Button component is added.
        button.AddComponent<Image>();
        Button click = button.AddComponent<Button>();
        foreach (UnityAction call in onClick)
            click.onClick.AddListener(call);
        return button;
    }

    static GameObject UsableButton(string name, Vector3 position, Color color, params UnityAction[] onUse)
    {
        GameObject button = Paint(Make(name, null, position), color);
        // Usable buttons are solid 0.5 cubes, not triggers.
        Solid(button, new Vector3(.5f, .5f, .5f));
        UsableObject usable = button.AddComponent<UsableObject>();
        foreach (UnityAction call in onUse)
            usable.OnUse.AddListener(call);
        // HighlightObject is added after the Renderer that Paint attached.
        button.AddComponent<HighlightObject>();
        return button;
    }

    /// <summary>
    /// A box or item that the player can pick up and throw.
    /// </summary>
    static GameObject Pickable(GameObject obj, Color color, float size)
    {
        // The Rigidbody goes on after painting. The collider size sets both the item's bulk and
        // its cube shape.
        Paint(obj, color).AddComponent<Rigidbody>();
        Solid(obj, new Vector3(size, size, size));
        obj.AddComponent<PickupItem>();
        obj.AddComponent<HighlightObject>();
        return obj;
    }

    static RuntimeAnimatorController LidController()
    {
        // Each call builds a new controller, so the box template and the spawner never share one.
        // Closed and Open each move on only through their Switch transition.
        return new RuntimeAnimatorController().State("Closed").State("Opening", "", .5f, "FullyOpened", "Open").State("Open")
            .State("Closing", "", .5f, "FullyClosed", "Closed").Transition("Closed", "Switch", "Opening").Transition("Open", "Switch", "Closing");
    }
}
