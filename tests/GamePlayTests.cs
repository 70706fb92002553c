/*
 * Drives the GamePlay scene through a level: the objectives delay, parking at stops, the pick-up
 * cut-scene, pay per customer kind, level advance and wrap-around, pause, the rate-us prompt, the
 * level-complete dialog and the minimap. Each test writes CurrentLevel and CurrentLimo to
 * PlayerPrefs before loading, and the loaded scene picks its active level and vehicle from them.
 * Pick-ups and drops are raised either through LevelDelegates events or by sending trigger
 * messages to stop and destination objects. Time passes only in 0.02 s frames through Run, so
 * every wait is a frame count, and earnings are read back from TotalCoins.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : Play
{
    /// <summary>
    /// Single throws unless exactly one level object is active, so a wrong CurrentLevel fails here
    /// rather than in a later assertion.
    /// </summary>
    static LevelModel Level => Scenes.levels.levels.Single(l => l.activeSelf).GetComponent<LevelModel>();
    /// <summary>
    /// Stops sit under the level's third child; num is 1-based, so Stop(1) is child 0. Destinations
    /// sit under the fourth child.
    /// </summary>
    static GameObject Stop(int num) => Level.transform.GetChild(2).GetChild(num - 1).gameObject;
    static GameObject Vehicle => Scenes.vehicles.vehicles.Single(v => v.activeSelf);
    static int Coins => PlayerPrefs.GetInt("TotalCoins");

    /// <summary>Starts GamePlay on the level with the limo, and waits out the objectives' delay.</summary>
    static void Start(int level, int limo)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("CurrentLimo", limo);
        Load("GamePlay");
        // 1.1 s is 55 frames, just past the objectives delay, which the first test pins between
        // 0.9 s and 1.1 s.
        Run(1.1f);
    }

    /// <summary>Picks the customer of the stop, waits out the cut-scene and drops them; returns the coins paid.</summary>
    static int Drop(int stop)
    {
        int coins = Coins;
        LevelDelegates.Instance.fireReachedCustomer(stop);
        // 4.1 s outlasts the pick-up cut-scene, which the parking test shows still running at 3.9
        // s and gone by 4.1 s.
        Run(4.1f);
        LevelDelegates.Instance.fireReachedDestination();
        // Returns a difference because TotalCoins keeps growing across the repeated Paid calls in
        // one test.
        return Coins - coins;
    }

    /// <summary>
    /// Each active child of the dialog's first child is one objective line, with its text on that
    /// child's child 3; inactive slots are skipped so the array can equal the level's objectives.
    /// </summary>
    static string[] Objectives(GameObject dialog) => dialog.transform.GetChild(0).Cast<Transform>().Where(i => i.gameObject.activeSelf).Select(i => Text(i, 3)).ToArray();

    [Fact]
    public void LevelStartSetsLevelAndLimoThenShowsTheObjectivesOneSecondLater()
    {
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("CurrentLimo", 3);
        Load("GamePlay");
        // Level 2 is the object named Level_2, and limo 3 is vehicles[2], since the saved number
        // is 1-based.
        Assert.Equal("Level_2", Level.gameObject.name);
        Assert.Same(Scenes.vehicles.vehicles[2], Vehicle);
        Assert.True(Scenes.dialogs.loadingScreenDialog.activeSelf);
        // 45 frames, still short of the one-second delay.
        Run(0.9f);
        Assert.False(Scenes.dialogs.objectiveDialog.activeSelf);
        Run(0.2f);
        Assert.True(Scenes.dialogs.objectiveDialog.activeSelf);
        Assert.False(Scenes.dialogs.loadingScreenDialog.activeSelf);
        Assert.Equal(Level.objectives, Objectives(Scenes.dialogs.objectiveDialog));
        // Closing the objectives shows the controls and the map tutorial, which hides itself
        // within 2.1 s.
        Scenes.dialogs.HideObjectDialog();
        Assert.True(Scenes.dialogs.gameControls.activeSelf && Scenes.dialogs.mapTutDialog.activeSelf);
        Run(2.1f);
        Assert.False(Scenes.dialogs.mapTutDialog.activeSelf);
    }

    [Fact]
    public void ParkingPicksUpAfterTheCutSceneAndDropOffCompletesTheLevel()
    {
        Start(1, 1);
        // Without a HideObjectDialog call, the map tutorial stays hidden.
        Assert.False(Scenes.dialogs.mapTutDialog.activeSelf);
        var car = Vehicle.GetComponent<Collider>();
        var stop = Stop(1).GetComponent<ParkingManagerController>();
        stop.gameObject.SendMessage("OnTriggerEnter", car);
        // 160 stays leave the bar just short of full; leaving the zone then resets it to zero, so
        // progress doesn't carry across exits.
        for (int i = 0; i < 160; i++) stop.gameObject.SendMessage("OnTriggerStay", car);
        Assert.Equal(0.96f, stop.parkingFill.fillAmount, 2);
        stop.gameObject.SendMessage("OnTriggerExit", car);
        Assert.Equal(0, stop.parkingFill.fillAmount);
        stop.gameObject.SendMessage("OnTriggerEnter", car);
        // Capped at 170 stays; the loop ends as soon as the stop deactivates, which marks the
        // pick-up.
        for (int i = 0; i < 170 && stop.gameObject.activeInHierarchy; i++) stop.gameObject.SendMessage("OnTriggerStay", car);
        Assert.False(stop.gameObject.activeInHierarchy);
        // The car is frozen (kinematic) for the cut-scene and released when it ends, while the
        // camera child view is hidden.
        Assert.True(Vehicle.GetComponent<Rigidbody>().isKinematic);
        var cutScene = Scenes.vehicles.cutScenes.transform.FindChild("man").gameObject;
        var view = Scenes.mainCamera.transform.GetChild(0).GetChild(0).gameObject;
        Assert.True(cutScene.activeSelf && !view.activeSelf);
        Run(3.9f);
        Assert.True(cutScene.activeSelf);
        Run(0.2f);
        Assert.False(cutScene.activeSelf || Vehicle.GetComponent<Rigidbody>().isKinematic);
        Assert.True(view.activeSelf);
        // After the pick-up only Destination_1 is active.
        Assert.Equal(new[] { "Destination_1" }, Level.transform.GetChild(3).Cast<Transform>().Where(d => d.gameObject.activeInHierarchy).Select(d => d.gameObject.name));

        var destination = Level.transform.GetChild(3).GetChild(0).gameObject;
        destination.SendMessage("OnTriggerEnter", car);
        for (int i = 0; i < 170 && destination.activeInHierarchy; i++) destination.SendMessage("OnTriggerStay", car);
        // A single customer on level 1 pays 5, and completing the level moves CurrentLevel to 2
        // and plays the level-complete sound.
        Assert.Equal(5, Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Scenes.dialogs.levelCompleteDialog.activeSelf);
        Assert.True(Scenes.levels.levelCompleteSound.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AStopForAnotherLimoNamesTheStopsLimo()
    {
        Start(2, 1);
        // The stop demands limo 3 while limo 1 is driven; with limo 3 locked the info dialog sends
        // the player to the showroom.
        Stop(1).GetComponent<StopModel>().vehicleNeeded = 3;
        LevelDelegates.Instance.fireReachedCustomer(1);
        Assert.True(Scenes.dialogs.infoDialog.activeSelf);
        Assert.Equal("You require Limo 3 for this customer(s). Go to Vehicle Showroom to purchase.", Text(Scenes.dialogs.infoDialog.transform, 3));
        PlayerPrefs.SetInt("Limo3Unlocked", 1);
        // Once limo 3 is unlocked the message asks to select it instead, and the customer is still
        // not picked up: the car isn't frozen and no destination appears after a cut-scene's
        // length.
        LevelDelegates.Instance.fireReachedCustomer(1);
        Assert.EndsWith("to select.", Text(Scenes.dialogs.infoDialog.transform, 3));
        Assert.False(Vehicle.GetComponent<Rigidbody>().isKinematic);
        Run(4.1f);
        Assert.DoesNotContain(Level.transform.GetChild(3).Cast<Transform>(), d => d.gameObject.activeSelf);
    }

    [Fact]
    public void DropsPayByCustomerKindInEachBranch()
    {
        // Each call restarts level 1 through Start, so edits to the level and customer don't leak
        // between cases; zeroing numSingleCustomerType and isCustomer leaves the customer's kind
        // and counts to setup alone.
        int Paid(Action<LevelModel, CustomerTypeModel> setup)
        {
            Start(1, 1);
            var customer = Stop(1).GetComponent<CustomerTypeModel>();
            Level.numSingleCustomerType = 0;
            customer.isCustomer = false;
            setup(Level, customer);
            return Drop(1);
        }
        var specific = new Action<LevelModel, CustomerTypeModel>[]
        {
            (l, c) => c.isCustomer = true,
            (l, c) => c.isGroup = true,
            (l, c) => c.isRoyal = true,
            (l, c) => c.isBusiness = true,
        };
        // With stop 1 named in pickSpecificCustomers, a plain customer pays 5, a group 15, a royal
        // 20 and a business customer 20.
        Assert.Equal(new[] { 5, 15, 20, 20 }, specific.Select(s => Paid((l, c) => { l.pickSpecificCustomers = new[] { 1 }; s(l, c); })));
        // Naming only stop 2 makes the drop at stop 1 pay nothing and leaves the level incomplete,
        // which the next assertion checks on this last run.
        Assert.Equal(0, Paid((l, c) => { l.pickSpecificCustomers = new[] { 2 }; c.isCustomer = true; }));
        Assert.False(Scenes.dialogs.levelCompleteDialog.activeSelf);

        // Without specific stops, pay follows the kind counts: single 5, groups of 3, 5 and 7 pay
        // 30, 50 and 70, royal 15, business 25, and a royal customer pays 0 when
        // numSingleCustomerType is also 1.
        var category = new Action<LevelModel, CustomerTypeModel>[]
        {
            (l, c) => { l.numSingleCustomerType = 1; c.isCustomer = true; },
            (l, c) => { l.numGroupCustomerType = l.numGroupCustomerToPick = 1; c.isGroup = c.is3Group = true; },
            (l, c) => { l.numGroupCustomerType = l.numGroupCustomerToPick = 1; c.isGroup = c.is5Group = true; },
            (l, c) => { l.numGroupCustomerType = l.numGroupCustomerToPick = 1; c.isGroup = c.is7Group = true; },
            (l, c) => { l.numRoyalCustomerType = l.numRoyalCustomerToPick = 1; c.isRoyal = true; },
            (l, c) => { l.numBusinessCustomerType = l.numBusinessCustomerToPick = 1; c.isBusiness = true; },
            (l, c) => { l.numSingleCustomerType = l.numRoyalCustomerType = l.numRoyalCustomerToPick = 1; c.isRoyal = true; },
        };
        Assert.Equal(new[] { 5, 30, 50, 70, 15, 25, 0 }, category.Select(Paid));
    }

    [Fact]
    public void StopsComeBackWithoutTheServedOneUntilTheTargetAndLevel21WrapsTo1()
    {
        // Host.Load runs no frame, so renaming levels[1] to Level_20 happens before the scene's
        // first frame.
        PlayerPrefs.SetInt("CurrentLevel", 20);
        PlayerPrefs.SetInt("CurrentLimo", 2);
        Host.Load("GamePlay");
        Scenes.levels.levels[1].name = "Level_20";
        Run(1.1f);
        // The first drop pays 15, and the stops come back with stop 1 hidden, stop 2 shown and the
        // task-complete sound, but the level ends only after the second drop, which pays 20 and
        // moves CurrentLevel to 21.
        Assert.Equal(15, Drop(1));
        Assert.True(Level.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Stop(1).activeSelf);
        Assert.True(Stop(2).activeSelf);
        Assert.True(Scenes.levels.taskCompleteSound.GetComponent<AudioSource>().isPlaying);
        Assert.False(Scenes.dialogs.levelCompleteDialog.activeSelf);
        Assert.Equal(20, Drop(2));
        Assert.True(Scenes.dialogs.levelCompleteDialog.activeSelf);
        Assert.Equal(21, PlayerPrefs.GetInt("CurrentLevel"));

        Host.Load("GamePlay");
        // The same rename makes levels[0] Level_21; finishing it wraps CurrentLevel to 1.
        Scenes.levels.levels[0].name = "Level_21";
        Run(1.1f);
        Drop(1);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));

        Host.Load("GamePlay");
        // With nothing to pick, reaching the destination alone completes level 1 and moves on to
        // level 2.
        Scenes.levels.levels[0].GetComponent<LevelModel>().numTotalCustomersToPick = 0;
        Run(1.1f);
        LevelDelegates.Instance.fireReachedDestination();
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Scenes.dialogs.levelCompleteDialog.activeSelf);
    }

    [Fact]
    public void PauseByButtonOrEscapeShowsTheObjectivesAndSlowsTime()
    {
        Start(1, 1);
        var dialogs = Scenes.dialogs;
        dialogs.HideObjectDialog();
        Scenes.game.PauseClicked();
        Assert.True(dialogs.pauseDialog.activeSelf && !dialogs.gameControls.activeSelf);
        Assert.Equal(Level.objectives, Objectives(dialogs.pauseDialog));
        // Pausing slows time to 0.001 instead of stopping it, and resuming restores 1.
        Assert.Equal(0.001f, Time.timeScale);
        dialogs.ResumeGame();
        Assert.True(!dialogs.pauseDialog.activeSelf && dialogs.gameControls.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Host.Press(KeyCode.Escape);
        // The Escape press takes effect on the next frame.
        Host.Frame();
        Assert.True(dialogs.pauseDialog.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void RateUsPromptComesEveryThirdStartUntilNever()
    {
        bool Prompted()
        {
            Load("GamePlay");
            return Scenes.dialogs.rateUsDialog.activeSelf;
        }
        // Of five fresh loads, the second and fifth prompt: every third start, counting from the
        // second.
        Assert.Equal(new[] { false, true, false, false, true }, Enumerable.Range(0, 5).Select(_ => Prompted()));
        // Rating writes the rate-us URL to the console, where Printed catches it.
        Assert.Contains(ConsoliAds.Instance.rateUsURL, Printed(Scenes.dialogs.RateUsClicked));
        Scenes.dialogs.RateLater();
        Assert.False(Scenes.dialogs.rateUsDialog.activeSelf);
        // RateLater only hides the dialog, while RateNever stops the prompt for the next three
        // loads.
        Scenes.dialogs.RateNever();
        Assert.DoesNotContain(true, Enumerable.Range(0, 3).Select(_ => Prompted()));
    }

    [Fact]
    public void LevelCompleteLeadsToTheNextMissionOrHome()
    {
        Start(1, 1);
        Drop(1);
        Scenes.dialogs.HideLevelCompleteDialog();
        Assert.True(!Scenes.dialogs.levelCompleteDialog.activeSelf && Scenes.dialogs.gameControls.activeSelf);
        // StartNextMission reloads GamePlay at level 2, whose objectives show after 1.1 s;
        // GotoHome switches scene on the next frame.
        Scenes.dialogs.StartNextMission();
        Run(1.1f);
        Assert.Equal("GamePlay", Scene);
        Assert.Equal("Level_2", Level.gameObject.name);
        Assert.True(Scenes.dialogs.objectiveDialog.activeSelf);
        Scenes.dialogs.GotoHome();
        Host.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MinimapFollowsTheCarWithinItsClampsAndATouchShowsTheFullMap()
    {
        Start(1, 1);
        var map = Scenes.map.transform;
        // Puts the car at height 10 and returns the map camera's position after one frame.
        Vector3 Follow(float x, float z)
        {
            Vehicle.transform.position = new Vector3(x, 10, z);
            Host.Frame();
            return map.position;
        }
        // Inside its clamps the map sits over the car at height 660; x is clamped to 48 at most
        // and -1050 at least, z to 912 and -1005.
        Assert.Equal(new Vector3(-300, 660, 100), Follow(-300, 100));
        Assert.Equal(new Vector3(48, 660, 912), Follow(500, 2000));
        Assert.Equal(new Vector3(-1050, 660, -1005), Follow(-2000, -2000));
        Assert.Equal(200, Scenes.map.GetComponent<Camera>().orthographicSize);

        // Holding a touch shows the whole map from a fixed point with size 930 and a full-width
        // viewport; releasing it resumes following.
        Scenes.mapTouch.gameObject.SendMessage("OnMouseDown");
        Host.Frame();
        Assert.Equal(new Vector3(-409, 1217, -40.4f), map.position);
        Assert.Equal(930, Scenes.map.GetComponent<Camera>().orthographicSize);
        Assert.Equal(1, Scenes.map.GetComponent<Camera>().rect.width);
        Scenes.mapTouch.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(new Vector3(-300, 660, 100), Follow(-300, 100));
    }
}
