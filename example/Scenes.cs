using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's four scenes as the engine would load them: the objects, components and inspector
/// fields that the scripts read, children in the order they index them. Art is left blank. The
/// main scripts of the scene last built stand in the public fields.
/// </summary>
public static class Scenes
{
    public static MainMenuController menu;
    public static LevelSelectionController showroom;
    public static DayModeSelectionController daySelection;
    public static GameManagerController game;
    public static GPDialogManagerController dialogs;
    public static LevelManagerController levels;
    public static VehicleManagerController vehicles;
    public static MapCameraController map;
    public static TouchController mapTouch;
    public static GameObject mainCamera;
    public static DayNightChangerController dayNight;

    /// <summary>Hands the scenes to the engine stand-in, which builds each one when it is loaded.</summary>
    public static void Register()
    {
        // The order here is the build order, so VehicleSelection has buildIndex 1 and DaySelection
        // 2.
        Host.Scenes = new[] { "MainMenu", "VehicleSelection", "DaySelection", "GamePlay" };
        // GetMethod finds the public static method named after the scene; for a name with no such
        // method it gives null, and the call then throws NullReferenceException.
        Host.Builder = name => typeof(Scenes).GetMethod(name).Invoke(null, null);
    }

    public static void MainMenu()
    {
        menu = Controller<MainMenuController>();
        // Hidden only after Controller has made them, since every object it makes starts active.
        Hide(menu.loading, menu.settingsDialog);
    }

    public static void VehicleSelection()
    {
        showroom = Controller<LevelSelectionController>();
        showroom.rightPoint.transform.position = new Vector3(10, 0, 0);
        showroom.leftPoint.transform.position = new Vector3(-10, 0, 0);
        // Each holder gets its Text as child 0, where Program's Text helper reads it.
        foreach (var holder in new[] { showroom.coinsGO, showroom.totalCoinsGO, showroom.infoDialog }) Make("Text", holder).AddComponent<Text>();
        showroom.swapSound.AddComponent<AudioSource>();
        Hide(showroom.loading, showroom.infoDialog);
    }

    public static void DaySelection()
    {
        daySelection = Controller<DayModeSelectionController>();
        Hide(daySelection.loading);
    }

    public static void GamePlay()
    {
        // One object carries all three delegate scripts. Host defers Awake while building, so
        // every Instance is set after the whole scene exists and before any Start subscribes.
        Make("Delegates").AddComponent<GameDelegates>().gameObject.AddComponent<LevelDelegates>().gameObject.AddComponent<VehicleDelegates>();
        game = Controller<GameManagerController>();
        Hide(game.loadingScreen);

        dialogs = Controller<GPDialogManagerController>();
        foreach (var dialog in new[] { dialogs.objectiveDialog, dialogs.pauseDialog })
        {
            var items = Make("Items", dialog);
            // Each dialog gets three hidden items, and Texted puts each item's Text at child 3.
            for (int i = 1; i <= 3; i++) Hide(Texted(Make("Item_" + i, items)));
        }
        Texted(dialogs.infoDialog);
        // Both controllers then switch the same loading-screen object.
        dialogs.loadingScreenDialog = game.loadingScreen;
        Hide(dialogs.objectiveDialog, dialogs.levelFailDialog, dialogs.levelCompleteDialog, dialogs.pauseDialog, dialogs.rateUsDialog, dialogs.infoDialog, dialogs.mapTutDialog);

        levels = Controller<LevelManagerController>();
        levels.levelCompleteSound.AddComponent<AudioSource>();
        levels.taskCompleteSound.AddComponent<AudioSource>();
        var level1 = Level(1, 0, 1, "Pick up a customer", "Drop the customer at the destination");
        level1.numSingleCustomerType = level1.numSingleCustomerToPick = 1;
        // Both calls look up Stop_1's CustomerTypeModel: stop index 0 is Stop_1, so the chain sets
        // isCustomer and then isMan on that one model.
        Customer(level1, 0).isMan = Customer(level1, 0).isCustomer = true;
        Customer(level1, 1).isGirl = Customer(level1, 1).isCustomer = true;
        var level2 = Level(2, 2, 2, "Pick up the customers of stops 1 and 2 in Limo 2", "Drop each at the destination");
        // These are stop numbers, one-based: Stop_1 and Stop_2.
        level2.pickSpecificCustomers = new[] { 1, 2 };
        Customer(level2, 0).is5Group = Customer(level2, 0).isGroup = true;
        Customer(level2, 1).isRoyalLady = Customer(level2, 1).isRoyal = true;
        levels.levels = new[] { level1.gameObject, level2.gameObject };

        vehicles = Controller<VehicleManagerController>();
        // Limo_1 to Limo_5 in order, so index i holds limo i + 1, as GetCurrentVehicle expects.
        vehicles.vehicles = Enumerable.Range(1, 5).Select(i => Make("Limo_" + i)).ToArray();
        foreach (var vehicle in vehicles.vehicles)
        {
            vehicle.tag = "MyCar";
            vehicle.AddComponent<Rigidbody>();
            vehicle.AddComponent<Collider>();
        }
        // The names are the strings ShowCutScene passes to FindChild; each cut-scene starts
        // hidden.
        foreach (var customer in new[] { "boy", "girl", "woman", "man", "royalLady", "royalMan", "group3", "group5", "group7", "business" }) Hide(Make(customer, vehicles.cutScenes));

        mainCamera = Make("MainCamera");
        mainCamera.tag = "MainCamera";
        // Main camera child 0, child 0 is View, the object ShowCutScene hides during a cut-scene.
        Make("View", Make("Rig", mainCamera));
        var follow = mainCamera.AddComponent<SmoothFollow>();
        // CurrentLimo defaults to 1, which gives index 0; a stored 2 gives vehicles[1], Limo_2. A
        // value outside 1 to 5 throws.
        Serialize(follow, "target", vehicles.vehicles[PlayerPrefs.GetInt("CurrentLimo", 1) - 1].transform);
        Serialize(follow, "rotationDamping", 3f);
        Serialize(follow, "heightDamping", 2f);

        map = Make("MapCamera").AddComponent<MapCameraController>();
        map.gameObject.AddComponent<Camera>();
        mapTouch = Make("MapTouch").AddComponent<TouchController>();
        mapTouch.cam = map.gameObject;
        mapTouch.gameObject.AddComponent<Collider>();

        dayNight = Controller<DayNightChangerController>();
        dayNight.daySkybox = new Material { name = "DaySkybox" };
        dayNight.nightSkybox = new Material { name = "NightSkybox" };

        Make("TrafficZone").AddComponent<TrafficCollisionController>();
        var traffic = Make("TrafficCar");
        traffic.tag = "ET_AI";
        traffic.AddComponent<Rigidbody>();
        traffic.AddComponent<Collider>();

        var character = Make("Character");
        Make("Zone", character).AddComponent<CharacterManagerController>();
        Hide(Make("Figure", character));
    }

    /// <summary>Sets a private [SerializeField] field, as the engine's serializer does.</summary>
    public static void Serialize(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>A level: two blank children, stops at child 2 and destinations at child 3, each with a parking zone.</summary>
    static LevelModel Level(int number, int vehicleNeeded, int customers, params string[] objectives)
    {
        var model = Make("Level_" + number).AddComponent<LevelModel>();
        model.objectives = objectives;
        model.vehicleNeeded = vehicleNeeded;
        model.numTotalCustomersToPick = customers;
        // Roads and Buildings take children 0 and 1, so Stops is child 2 and Destinations is child
        // 3, the indices Customer and Program use.
        Make("Roads", model.gameObject);
        Make("Buildings", model.gameObject);
        var stops = Make("Stops", model.gameObject);
        var destinations = Make("Destinations", model.gameObject);
        for (int n = 1; n <= 2; n++)
        {
            var stop = Zone(Make("Stop_" + n, stops), true);
            var stopModel = stop.AddComponent<StopModel>();
            // num is one-based, so Stop_1 has num 1, while Customer's stop argument is zero-based.
            stopModel.num = n;
            stopModel.vehicleNeeded = vehicleNeeded;
            stop.AddComponent<CustomerTypeModel>();
            Zone(Make("Destination_" + n, destinations), false);
        }
        return model;
    }

    static GameObject Zone(GameObject zone, bool isStop)
    {
        var parking = zone.AddComponent<ParkingManagerController>();
        parking.isStop = isStop;
        // The fill image sits on a hidden child named Fill.
        parking.parkingFill = Make("Fill", zone).AddComponent<Image>();
        Hide(parking.parkingFill.gameObject);
        return zone;
    }

    static CustomerTypeModel Customer(LevelModel level, int stop) => level.transform.GetChild(2).GetChild(stop).GetComponent<CustomerTypeModel>();

    /// <summary>The script on an object of its own, each GameObject field filled with a blank object of the field's name.</summary>
    static T Controller<T>() where T : MonoBehaviour, new()
    {
        var controller = Make(typeof(T).Name).AddComponent<T>();
        // GetFields returns only public fields. Each public GameObject field gets a new root
        // object named after the field, so showroom.coinsGO becomes an object named coinsGO; array
        // fields are left empty.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject))) field.SetValue(controller, Make(field.Name));
        return controller;
    }

    /// <summary>Four children, a Text at child 3, as the dialogs' items read them.</summary>
    static GameObject Texted(GameObject holder)
    {
        // Three blank parts come first, so the Text lands at child 3.
        for (int i = 0; i < 3; i++) Make("Part_" + i, holder);
        Make("Text", holder).AddComponent<Text>();
        return holder;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        return go;
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (var go in objects) go.SetActive(false);
    }
}
