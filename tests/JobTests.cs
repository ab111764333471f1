/*
 * Plays each job in the example's scenes through the static Play helper, which loads the menu or
 * the level with the reset state and feeds typed input lines such as "+Z", "wait 1" and "click
 * Start" to the host. Each test starts from a fresh load, so no state carries between tests except
 * what Play.Menu resets itself. The assertions then read positions, texts, lamps, glow and
 * animator values straight from the scene objects. Distances follow from the hold times, so the
 * numbers below trace speed times seconds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each job in shared/jobs.md, played through the example's scenes.
/// </summary>
public class JobTests
{
    [Fact]
    public void MainMenuSpinsItsItemPlaysAndQuits()
    {
        Play.Menu();
        Play.Do("wait 1");
        // One second of waiting turns the item to 60 degrees, so it spins at 60 degrees a second;
        // the last argument lets the angle be off in the first decimal.
        Assert.Equal(60, GameObject.Find("Display Item").transform.eulerAngles.y, 1);
        Play.Do("click Play");
        // Build index 1 is the level scene that Play.Level also reaches through this button.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Find<GameManager>());

        Play.Menu();
        Play.Do("click Quit");
        Assert.True(Engine.QuitRequested);
        Engine.QuitRequested = false;
    }

    [Fact]
    public void StartGameRunsTimerPlacesItemsAndLightsBoxButton()
    {
        Play.Level();
        Play.Do("click Start");
        Assert.Equal("03:00", Play.Text("Timer"));
        Assert.Equal("0", Play.Text("Score"));
        Assert.False(Play.Shown("Start Panel"));
        Play.Do("wait 1");
        Assert.Equal("02:59", Play.Text("Timer"));

        OrderObject[] items = Object.FindObjectsOfType<OrderObject>();
        // Grouping by colour type and requiring three of each, with 27 distinct positions below,
        // means 9 types times 3 items, each on its own spot.
        Assert.All(items.GroupBy(i => i.data.Type), group => Assert.Equal(3, group.Count()));
        Assert.Equal(27, items.Select(i => i.transform.position).Distinct().Count());
        Vector3[] markers = Object.FindObjectsOfType<PositionMarker>().Select(m => m.transform.position).ToArray();
        // Every item stands exactly on some marker's position, so placement uses markers only.
        Assert.All(items, i => Assert.Contains(i.transform.position, markers));

        Assert.True(Play.Shown("Box Button Lamp"));
        Assert.False(Play.Shown("Box Area Lamp"));
        Assert.Equal("Get a new box with this button", Play.Text("Guide Text"));

        // A marker also listed in the inspector counts once, so a round with more items than
        // markers ends when every marker is used.
        StorageManager listed = new GameObject().AddComponent<StorageManager>().Set("positions", new List<PositionMarker> { Play.Find<PositionMarker>() })
            .Set("objectPrefabs", StorageManager.instance.Get<List<GameObject>>("objectPrefabs")).Set("amountByType", 4);
        Play.Do("wait 0.02");
        // Running the spawn off the main thread with a one-second limit turns a spawn that kept
        // looking for a free marker into a failed assertion rather than a stuck run.
        Assert.True(Task.Run(listed.SpawnNewRound).Wait(1000));
        Play.Do("wait 0.02");
    }

    [Fact]
    public void TimeUpShowsEndScreenFreezesTimeAndRestarts()
    {
        Play.Level();
        Play.Do("click Start");
        // Score 4 and 3 orders done give the final score of 4 times 3, which is 12.
        GameManager.instance.GameScore = 4;
        GameManager.instance.DoneAmount = 3;
        // The full 180 seconds of "03:00" run out here.
        Play.Do("wait 180");
        Assert.Equal("00:00", Play.Text("Timer"));
        Assert.Equal(new[] { "4", "3", "12" }, new[] { "End Score", "Orders Done", "Final Score" }.Select(Play.Text));
        Assert.Equal(0, Time.timeScale);
        // Escape on the end screen must not open the pause screen.
        Play.Do("Escape");
        Assert.False(Play.Shown("Pause Screen"));

        Play.Do("click Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Shown("Start Panel"));
        // A one-second round lets the end screen, with its Quit and Menu buttons, show again right
        // after Start.
        TimerManager.instance.StartDuration = 1;
        Play.Do("click Start", "wait 1");
        Play.QuitThenBackToMenu();
    }

    [Fact]
    public void MoveWalksRunsStrafesTurnsAndJumps()
    {
        Play.Level();
        Animator animator = GameObject.Find("Model").GetComponent<Animator>();
        Play.Do("+Z", "wait 1", "-Z");
        // Walking for one second moves one unit, with the animator's WalkSpeed at half.
        Assert.Equal(1, Play.Player.position.z, 2);
        Assert.Equal(.5f, animator.GetFloat("WalkSpeed"), 1);
        Play.Do("+LeftShift", "+Z", "wait 1", "-Z", "-LeftShift");
        // With Shift the next second adds two units, from 1 to 3, and WalkSpeed reaches 1.
        Assert.Equal(3, Play.Player.position.z, 2);
        Assert.Equal(1, animator.GetFloat("WalkSpeed"), 2);
        Play.Do("+Q", "wait 1", "-Q");
        // Q strafes left at half a unit a second, so x goes to -.5.
        Assert.Equal(-.5f, Play.Player.position.x, 2);

        // Turning the camera 90 degrees makes Z move along x instead of z: x goes from -.5 to .5,
        // and the player turns to face 90 degrees.
        GameObject.Find("Camera").transform.rotation = Quaternion.Euler(0, 90, 0);
        Play.Do("+Z", "wait 1", "-Z");
        Assert.Equal(.5f, Play.Player.position.x, 2);
        Assert.Equal(90, Play.Player.eulerAngles.y, 0);

        Play.Do("Space");
        // Right after Space the player is in the air and the animator is in a state tagged JUMP;
        // one second later it has landed at y 0.
        Assert.True(Play.Player.position.y > 0);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsTag("JUMP"));
        Assert.False(animator.GetBool("Grounded"));
        Play.Do("wait 1");
        Assert.Equal(0, Play.Player.position.y);
        Assert.True(animator.GetBool("Grounded"));
    }

    [Fact]
    public void KeyboardLayoutsSwitchFromOptionsAndInputStyleSharesKeys()
    {
        Play.Level();
        Play.Do("click Start", "Escape");
        CanvasGroup azerty = Pause.instance.Get<CanvasGroup>("azertyButton");
        CanvasGroup qwerty = Pause.instance.Get<CanvasGroup>("qwertyButton");
        // The button of the layout in use is dimmed to .75, so after choosing QWERTY the alphas
        // swap.
        Assert.Equal(.75f, azerty.alpha);
        Play.Do("click Options", "click QWERTY");
        Assert.Equal((KeyCode.W, KeyCode.A), (InputStyle.UpKey, InputStyle.LeftKey));
        Assert.Equal((1f, .75f), (azerty.alpha, qwerty.alpha));
        Play.Do("click AZERTY");
        Assert.Equal((KeyCode.Z, KeyCode.Q), (InputStyle.UpKey, InputStyle.LeftKey));

        InputStyle style = Play.Find<InputStyle>();
        // Index 0 is the up key; setting it changes the shared static key that every InputStyle
        // reads.
        style.SetDirectionKeyValue(0, KeyCode.W);
        Assert.Equal(KeyCode.W, InputStyle.UpKey);
        InputStyle taking = new GameObject().AddComponent<InputStyle>();
        InputStyle overriding = new GameObject().AddComponent<InputStyle>().Set("overrideKeysOnStart", true);
        // The short wait lets the two new components run their start code: the plain one takes the
        // shared W, the one with overrideKeysOnStart writes its own Z back into the shared key.
        Play.Do("wait 0.02");
        Assert.Equal(KeyCode.W, taking.Get<KeyCode>("_upKey"));
        Assert.Equal(KeyCode.Z, InputStyle.UpKey);
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsWork()
    {
        Play.Level();
        // Two seconds pass while paused, yet the timer still shows "03:00" because time scale is
        // 0.
        Play.Do("click Start", "Escape", "wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("Pause Screen"));
        Assert.Equal("03:00", Play.Text("Timer"));
        Play.Do("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("Pause Screen"));

        // Options hides the pause screen; Back then returns to it so Resume can be clicked.
        Play.Do("Escape", "click Options");
        Assert.True(Play.Shown("Options Screen"));
        Assert.False(Play.Shown("Pause Screen"));
        Play.Do("click Back", "click Resume");
        Assert.Equal(1, Time.timeScale);
        Play.Do("Escape");
        Play.QuitThenBackToMenu();
    }

    [Fact]
    public void ClosestUsableGlowsAndUseBlocksThePlayerForAWhile()
    {
        Play.Level();
        UsableObject boxButton = GameObject.Find("Box Button").GetComponent<UsableObject>();
        // One second left brings the player to x -.5, beside the box button, which then glows as
        // the closest usable.
        Play.Do("+Q", "wait 1", "-Q");
        Assert.True(Play.Glows(boxButton));

        // After E, holding D for .3 seconds leaves x at -.5, as using blocks movement while the
        // animator is in the USING state.
        Play.Do("E", "+D", "wait .3", "-D");
        Assert.Equal(-.5f, Play.Player.position.x, 2);
        Assert.True(GameObject.Find("Model").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("USING"));

        // After the block ends, one second right brings the player to x 0 before the landed box,
        // which takes the glow from the button.
        Play.Do("wait 1", "+D", "wait 1", "-D", "wait .3");
        PackageOpenable box = Object.FindObjectsOfType<PackageOpenable>().Single(b => b.name == "Box(Clone)");
        Assert.True(Play.Glows(box));
        Assert.False(Play.Glows(boxButton));

        // One more second right, to x .5, makes the order button the closest usable.
        Play.Do("+D", "wait 1", "-D", "wait .1");
        Assert.True(Play.Glows(Play.Find<OrderGetButton>()));
        Assert.False(Play.Glows(box));
    }

    [Fact]
    public void BoxSpawnerOpensSpawnsClosesAndLidCommandsWork()
    {
        Play.Level();
        PackageOpenable flaps = GameObject.Find("Box Spawner").GetComponent<PackageOpenable>();
        // Using the box button opens the spawner's flaps and lights the box area lamp.
        Play.Do("+Q", "wait 1", "-Q", "E");
        Assert.True(flaps.Open);
        Assert.True(Play.Shown("Box Area Lamp"));
        Play.Do("wait 2.5");
        Assert.False(flaps.Open);
        PackageOpenable box = GameObject.Find("Box(Clone)").GetComponent<PackageOpenable>();
        // After 2.5 seconds the flaps are shut again and the new box has landed at z 1.2.
        Assert.Equal(new Vector3(0, 0, 1.2f), box.transform.position);

        Play.Do("E");
        Assert.True(flaps.Open);
        // A second press spawns another box, so two Box(Clone) pickups exist.
        Assert.Equal(2, Object.FindObjectsOfType<PickupItem>().Count(p => p.name == "Box(Clone)"));

        Inspector.Command(box, "Toggle Opening");
        Play.Do("wait .6");
        Assert.True(box.Get<bool>("opened"));
        box.Set("filledRatio", .6f);
        // A filled ratio of .6 shows three of the inside objects after the refresh command.
        Inspector.Command(box, "Manual Refresh");
        Assert.Equal(3, box.Get<System.Collections.Generic.List<GameObject>>("objectsInside").Count(o => o.activeSelf));
    }

    [Fact]
    public void CarriedBoxFollowsHoldPointAndIsThrownFurtherWhileRunning()
    {
        Play.Level();
        PickupItem box = Play.SpawnBox().GetComponent<PickupItem>();
        // From x -.5 the player moves to x 0 before the box at z 1.2 and picks it up; it sits at
        // the hold point (0, 1, .6).
        Play.Do("+D", "wait 1", "-D", "E", "wait .5");
        Assert.True(box.IsHeld);
        Assert.True((box.transform.position - new Vector3(0, 1, .6f)).magnitude < .01f);
        Assert.False(Play.Shown("Usable Finder"));

        Play.Do("E", "wait 1");
        Assert.False(box.IsHeld);
        // A walking throw lands 2.3 units past the hold point's z of .6.
        Assert.Equal(.6f + 2.3f, box.transform.position.z, 1);

        // Walking 1.8 seconds puts the hold point at z 1.8 plus .6; a running throw lands 4.6
        // further, twice the walking distance, so 7 in all.
        Play.Do("+Z", "wait 1.8", "-Z", "E", "wait .5", "+LeftShift", "E", "-LeftShift", "wait 1");
        Assert.Equal(1.8f + .6f + 4.6f, box.transform.position.z, 1);
    }

    [Fact]
    public void OrderButtonShowsOneOrderAtATime()
    {
        Play.Level();
        OrderDisplayer displayer = Play.Find<OrderDisplayer>();
        // One second right puts the player beside the order button at x .5.
        Play.Do("+D", "wait 1", "-D", "E", "wait .6");
        var rows = displayer.currentPlacedElements;
        Assert.InRange(rows.Count, 1, 5);
        // Each row has its own colour, so the count of distinct types equals the row count.
        Assert.Equal(rows.Count, rows.Select(r => r.Content.Type).Distinct().Count());
        Assert.All(rows, r => Assert.InRange(r.Content.Amount, 1, 3));
        Assert.All(rows, r => Assert.Equal(r.Content.Amount.ToString(), r.Get<TMPro.TextMeshProUGUI>("amountNeededText").text));

        Play.Do("E", "wait .6");
        // A second use while the order is shown keeps the very same list of rows.
        Assert.Same(rows, displayer.currentPlacedElements);

        GeneratePackageOrder generator = Play.Find<GeneratePackageOrder>();
        // The fixed-size inspector command with size 1 gives exactly one row.
        generator.Set("debugListGenerateSize", 1);
        Inspector.Command(generator, "Generate New Order/Fixed Size");
        Play.Do("wait .6");
        Assert.Single(displayer.currentPlacedElements);
    }

    [Fact]
    public void PackingTakesNeededItemsIntoABoxPlacedBeforeTheOrder()
    {
        // Seed 2 gives a different random layout from the other tests.
        Play.Level(2);
        Play.Do("click Start");
        PackageOpenable box = Play.SpawnBox();
        box.transform.position = new Vector3(1, 0, 3);
        Play.Do("wait .5");
        // Without an order the box stays where it was put.
        Assert.Equal(1, box.transform.position.x);

        GeneratePackageOrder generator = Play.Find<GeneratePackageOrder>();
        generator.GenerateNewOrder();
        Play.Do("wait .6");
        // Once an order exists, the waiting box is moved to the packing spot and takes the order's
        // score.
        Assert.Equal(new Vector3(0, 0, 3), box.transform.position);
        Assert.True(box.Score > 0);
        Assert.Equal(generator.CurrentOrderScore, box.Score);
        Assert.True(Play.Shown("Screen Lamp"));

        // A second box passes the waiting spot and returns to the spawn point; the counts below
        // still read only the first box.
        PackageOpenable passing = Play.SpawnBox();
        passing.transform.position = new Vector3(1, 0, 3);
        Play.Do("wait .1");
        passing.transform.position = new Vector3(0, 0, 1.2f);
        Play.Do("wait .1");

        var order = generator.currentOrderItem.ToList();
        // A colour absent from the order, dropped at the waiting spot, stays in the scene and
        // leaves the box empty; Throw takes stored items from z below 0.
        OrderObject stray = Play.Throw(Enumerable.Range(0, 9).Select(t => (OrderItem.ColorType)t).First(t => order.All(o => o.Type != t)), new Vector3(1, 0, 3));
        Assert.True(stray);
        Assert.Equal(0, box.CurrentQuantity);
        // One needed item dropped into the box counts once in the box and in the first row.
        Play.Throw(order[0].Type, new Vector3(0, 0, 3));
        Assert.Equal(1, box.CurrentQuantity);
        Assert.Equal(1, Play.Find<OrderDisplayer>().currentPlacedElements[0].CurrentAmount);

        // The rest of the order is dropped in, skipping the one item of the first type already
        // thrown.
        foreach (OrderItem item in order)
            for (int i = item.Type == order[0].Type ? 1 : 0; i < item.Amount; i++)
                Play.Throw(item.Type, new Vector3(0, 0, 3));
        Play.Do("wait .3");
        // A complete order turns the indicator green, hides the order, fills and closes the box,
        // makes it able to be picked up and lights the shipping lamp.
        Assert.Equal(Color.green, GameObject.Find("Valid Indicator").GetComponent<UnityEngine.UI.Image>().color);
        Assert.False(generator.orderDisplayed);
        Assert.True(box.Filled);
        Assert.False(box.Open);
        Assert.True(box.GetComponent<PickupItem>().enabled);
        Assert.True(Play.Shown("Shipping Lamp"));
    }

    [Fact]
    public void ShippingTakesOnlyFilledBoxesAndStartsANewRound()
    {
        Play.Level();
        Play.Do("click Start");
        PackageOpenable box = Play.SpawnBox();
        OrderObject oldItem = Play.Find<OrderObject>();
        box.transform.position = new Vector3(0, 0, 5.5f);
        Play.Do("wait 4");
        // An unfilled box on the shipping spot at z 5.5 is still there after four seconds.
        Assert.Equal(new Vector3(0, 0, 5.5f), box.transform.position);

        // The player steps back one second before the box is marked filled.
        Play.Do("+S", "wait 1", "-S");
        box.Filled = true;
        box.Score = 7;
        Play.Do("wait 4");
        // A filled box is destroyed after four seconds; its score of 7 is added and one order
        // counts as done.
        Assert.False(box);
        Assert.Equal("7", Play.Text("Score"));
        Assert.Equal(1, GameManager.instance.DoneAmount);
        Assert.False(oldItem);
        // The old items are destroyed and 27 new ones placed, as at the start.
        Assert.Equal(27, Object.FindObjectsOfType<OrderObject>().Length);
        Assert.True(Play.Shown("Box Button Lamp"));

        // The items that stood in reach are gone; the new ones can be picked up, and so again
        // after the round that takes the item in hand.
        Play.Do("E", "wait .1");
        Assert.Contains(Object.FindObjectsOfType<PickupItem>(), item => item.IsHeld);
        // A second filled box from the spawner's own prefab is put on the shipping spot to start
        // the next round.
        PackageOpenable next = Object.Instantiate(Play.Find<BoxSpawner>().Get<GameObject>("boxPrefab"), new Vector3(0, 0, 5.5f), Quaternion.identity).GetComponent<PackageOpenable>();
        next.Filled = true;
        Play.Do("wait 4", "E", "wait .1");
        Assert.Equal(2, GameManager.instance.DoneAmount);
        Assert.Contains(Object.FindObjectsOfType<PickupItem>(), item => item.IsHeld);
    }

    [Fact]
    public void QuickViewFadesWhileTabIsHeld()
    {
        Play.Level();
        CanvasGroup quickView = GameObject.Find("Quick View").GetComponent<CanvasGroup>();
        // Holding Tab for .2 seconds fades the quick view fully in; releasing it fades it fully
        // out in the same time.
        Play.Do("+Tab", "wait .2");
        Assert.Equal(1, quickView.alpha);
        Play.Do("-Tab", "wait .2");
        Assert.Equal(0, quickView.alpha);
    }

    [Fact]
    public void AnimatorDebugModeDrivesParametersAndMirrorsStateTags()
    {
        Play.Level();
        DeliveryAnimatorInterface debug = Play.Find<DeliveryAnimatorInterface>();
        // Debug mode pushes the inspector values into the animator; the jump flag puts it in a
        // JUMP-tagged state that the component mirrors into isInJumping.
        debug.Set("doDebugValues", true).Set("displayWalkSpeed", .7f).Set("displaySad", true).Set("displayJump", true);
        Play.Do("wait .1");
        Animator animator = debug.GetComponent<Animator>();
        Assert.Equal(.7f, animator.GetFloat("WalkSpeed"));
        Assert.True(animator.GetBool("Sad"));
        Assert.True(debug.Get<bool>("isInJumping"));
        Assert.False(debug.Get<bool>("isInMoving"));
    }
}
