// The start: plays the engine's part, as a host would, and plays one pass through the game,
// printing each step. Frames are 0.02 s; triggers are delivered with SendMessage, as the physics
// would deliver them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Register must come before Load, since Load calls the builder that Register sets.
Scenes.Register();
Host.Load("MainMenu");
// 0.1 s is five 0.02 s frames, and the first frame runs each behaviour's Start before any Update.
Run(0.1f);
Console.WriteLine($"Main menu, first launch: level {PlayerPrefs.GetInt("CurrentLevel")}, coins {PlayerPrefs.GetInt("TotalCoins")}, limo {PlayerPrefs.GetInt("CurrentLimo")}");
Scenes.menu.RemoveAdsClicked();
Console.WriteLine($"Remove ads, the store answers unpaid: buttons still shown {Scenes.menu.removeAdsButton1.activeSelf}");
Scenes.menu.PlayClicked();
// A scene that a script loads is built only at the end of a frame, so frames are run before
// Scenes.showroom is read.
Run(0.1f);

var showroom = Scenes.showroom;
// Host.Scenes[1] is VehicleSelection, its place in the build order that Scenes.Register sets.
Console.WriteLine($"{Host.Scenes[1]}: coins {Text(showroom.totalCoinsGO)}");
showroom.MoveRight();
Run(1.1f);
Console.WriteLine($"Moved right: limo 2 at {showroom.limo_2.transform.position}, price {Text(showroom.coinsGO)}");
showroom.PurchaseClicked();
Console.WriteLine($"Buy limo 2: {Text(showroom.infoDialog)}");
showroom.EarnCoinsButtonClicked();
Console.WriteLine($"After the rewarded video: coins {PlayerPrefs.GetInt("TotalCoins")}");
showroom.PurchaseClicked();
Console.WriteLine($"Bought limo 2: coins {PlayerPrefs.GetInt("TotalCoins")}, chosen limo {PlayerPrefs.GetInt("CurrentLimo")}");
Run(0.1f);

Scenes.daySelection.NightModeClicked();
Run(0.1f);
PlayLevel();
// Only a completed level goes on to the next mission; otherwise the run ends after PlayLevel.
if (Scenes.dialogs.levelCompleteDialog.activeSelf)
{
    Scenes.dialogs.StartNextMission();
    Run(0.1f);
    Until(() => Scenes.dialogs.objectiveDialog.activeSelf);
    Console.WriteLine("Next mission, objectives: " + Objectives());
    Scenes.dialogs.HideObjectDialog();
    Console.WriteLine($"Map tutorial shown: {Scenes.dialogs.mapTutDialog.activeSelf}");
}

void PlayLevel()
{
    Console.WriteLine($"GamePlay at night: {Scenes.dayNight.nightLight.activeSelf}, loading screen {Scenes.game.loadingScreen.activeSelf}");
    Until(() => Scenes.dialogs.objectiveDialog.activeSelf);
    Console.WriteLine($"Level {PlayerPrefs.GetInt("CurrentLevel")} objectives: {Objectives()}");
    Scenes.dialogs.HideObjectDialog();
    var level = Scenes.levels.levels.First(l => l.activeSelf).transform;
    var car = Scenes.vehicles.vehicles.First(v => v.activeSelf).GetComponent<Collider>();
    // Child 2 of a level is Stops and its child 0 is Stop_1, in the order Scenes.Level makes them.
    Park(level.GetChild(2).GetChild(0).gameObject, car);
    // When no cut-scene child is active, ?. gives null, which prints as an empty name.
    Console.WriteLine($"Picked up at Stop_1: car stopped {car.GetComponent<Rigidbody>().isKinematic}, cut-scene of the {Scenes.vehicles.cutScenes.transform.Cast<Transform>().FirstOrDefault(c => c.gameObject.activeSelf)?.gameObject.name}");
    Run(4.1f);
    // Child 3 is Destinations; Single throws unless exactly one destination is active.
    var destination = level.GetChild(3).Cast<Transform>().Single(d => d.gameObject.activeSelf).gameObject;
    Console.WriteLine($"After the cut-scene: {destination.name} shows");
    Park(destination, car);
    Console.WriteLine($"Dropped off: coins {PlayerPrefs.GetInt("TotalCoins")}, level complete {Scenes.dialogs.levelCompleteDialog.activeSelf}, stops back {level.GetChild(2).gameObject.activeSelf}, next level {PlayerPrefs.GetInt("CurrentLevel")}");
}

// Drives into the zone and stays until its bar is full and the zone has done its work.
static void Park(GameObject zone, Collider car)
{
    zone.SendMessage("OnTriggerEnter", car);
    // Each frame sends a stay before the check, and the loop ends only once the zone or a parent
    // is inactive, so a zone that stays active keeps it running.
    Until(() =>
    {
        zone.SendMessage("OnTriggerStay", car);
        return !zone.activeInHierarchy;
    });
}

static void Run(float seconds)
{
    // Rounding keeps float error from dropping a frame: 0.1 / 0.02 gives 5 frames, 1.1 gives 55
    // and 4.1 gives 205.
    for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Frame();
}

static void Until(Func<bool> done)
{
    while (!done()) Host.Frame();
}

// Reads the Text on the holder's first child, which Scenes.VehicleSelection adds as child 0.
static string Text(GameObject holder) => holder.transform.GetChild(0).GetComponent<Text>().text;

// Joins, in item order, the text at child 3 of each active item under the dialog's first child;
// with no active item the result is an empty string.
static string Objectives() => string.Join("; ", Scenes.dialogs.objectiveDialog.transform.GetChild(0).Cast<Transform>()
    .Where(item => item.gameObject.activeSelf).Select(item => item.GetChild(3).GetComponent<Text>().text));
