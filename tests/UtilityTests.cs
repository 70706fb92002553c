/*
 * Covers the smaller scripts: the day or night choice and how GamePlay applies it, the
 * SmoothFollow camera, the character and traffic trigger zones, and the timed activator and
 * destructor. Build hands a setup action to Host.Builder and loads a scene named Test, so each
 * test makes its own objects there. Host.Load runs no frame, so the tests pass time themselves
 * with Host.Frame or Run. Trigger callbacks are raised with SendMessage and a Collider, with no
 * physics involved.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;
using static UnityStandardAssets.Utility.TimedObjectActivator;

public class UtilityTests : Play
{
    static void Build(System.Action build)
    {
        // The builder runs on every load of Test, so a ReloadLevel runs the setup again, which the
        // activator test counts.
        Host.Builder = _ => build();
        Host.Load("Test");
    }

    [Fact]
    public void DayOrNightChoiceStoresTheModeAndLoadsGamePlay()
    {
        Load("DaySelection");
        // Night stores DayNightMode 1 and shows loading; GamePlay opens on the next frame.
        Scenes.daySelection.NightModeClicked();
        Assert.True(Scenes.daySelection.loading.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DayNightMode", -1));
        Host.Frame();
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void DayNightChangerAppliesTheStoredMode()
    {
        bool[] State(DayNightChangerController c) => new[] { c.dayLight.activeSelf, c.nightLight.activeSelf, c.dayGO.activeSelf, c.nightGO.activeSelf };
        // Mode 1 turns on the night light and night objects and sets the night skybox; mode 0 does
        // the same for day.
        PlayerPrefs.SetInt("DayNightMode", 1);
        Load("GamePlay");
        Assert.Equal(new[] { false, true, false, true }, State(Scenes.dayNight));
        Assert.Same(Scenes.dayNight.nightSkybox, RenderSettings.skybox);
        PlayerPrefs.SetInt("DayNightMode", 0);
        Load("GamePlay");
        Assert.Equal(new[] { true, false, true, false }, State(Scenes.dayNight));
        Assert.Same(Scenes.dayNight.daySkybox, RenderSettings.skybox);
    }

    [Fact]
    public void SmoothFollowEasesTheShortWayRoundThenTrailsTheTarget()
    {
        Transform camera = null, car = null;
        Build(() =>
        {
            car = new GameObject("Car").transform;
            // The car sits at the origin facing yaw 270, and the camera starts at the origin with
            // yaw 0.
            car.eulerAngles = new Vector3(0, 270, 0);
            camera = new GameObject("Camera").transform;
            var follow = camera.gameObject.AddComponent<SmoothFollow>();
            Scenes.Serialize(follow, "target", car);
            Scenes.Serialize(follow, "rotationDamping", 2.5f);
            Scenes.Serialize(follow, "heightDamping", 2.5f);
        });
        Host.Frame();
        // 5% of the way from yaw 0 to 270 the short way is -4.5 degrees, and 5% of the height 5.
        Assert.Equal(355.5f, camera.eulerAngles.y, 1);
        // 0.78 is 10·sin 4.5°: the camera stands 10 units behind the car along the eased yaw, the
        // distance it settles at.
        Assert.Equal(0.78f, camera.position.x, 2);
        Assert.Equal(0.25f, camera.position.y, 2);
        // 300 frames shrink the 5% step's remaining gap to 0.95^300, so the camera settles 10
        // behind the car, which faces -x, at height 5 and yaw 270.
        Run(6);
        Assert.Equal(10, camera.position.x, 1);
        Assert.Equal(5, camera.position.y, 1);
        Assert.Equal(0, camera.position.z, 1);
        Assert.Equal(270, camera.eulerAngles.y, 0);
    }

    [Fact]
    public void CharacterZoneShowsTheSecondChildWhileAColliderIsInside()
    {
        GameObject zone = null, character = null;
        Build(() =>
        {
            // Zone and figure are siblings under one parent; the hidden figure shows on enter and
            // hides on exit.
            var parent = new GameObject("Character");
            zone = new GameObject("Zone");
            zone.transform.parent = parent.transform;
            zone.AddComponent<CharacterManagerController>();
            character = new GameObject("Figure");
            character.transform.parent = parent.transform;
            character.SetActive(false);
        });
        var car = new GameObject("Car").AddComponent<Collider>();
        zone.SendMessage("OnTriggerEnter", car);
        Assert.True(character.activeSelf);
        zone.SendMessage("OnTriggerExit", car);
        Assert.False(character.activeSelf);
    }

    [Fact]
    public void TrafficZoneFreezesAITrafficOnlyWhileInside()
    {
        TrafficCollisionController zone = null;
        Build(() => zone = new GameObject("Zone").AddComponent<TrafficCollisionController>());
        Collider Car(string tag)
        {
            var car = new GameObject("Car") { tag = tag };
            car.AddComponent<Rigidbody>();
            return car.AddComponent<Collider>();
        }
        // Only the ET_AI car is frozen on entry; the MyCar one keeps its physics, and exit
        // unfreezes the traffic.
        var traffic = Car("ET_AI");
        var player = Car("MyCar");
        zone.gameObject.SendMessage("OnTriggerEnter", traffic);
        zone.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(traffic.GetComponent<Rigidbody>().isKinematic);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        zone.gameObject.SendMessage("OnTriggerExit", traffic);
        Assert.False(traffic.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TimedObjectActivatorActsAfterEachDelay()
    {
        GameObject shown = null, hidden = null, doomed = null;
        int builds = 0;
        Entry Entry(GameObject target, Action action, float delay) => new Entry { target = target, action = action, delay = delay };
        Build(() =>
        {
            builds++;
            shown = new GameObject("Shown");
            shown.SetActive(false);
            hidden = new GameObject("Hidden");
            doomed = new GameObject("Doomed");
            var activator = new GameObject("Activator").AddComponent<TimedObjectActivator>();
            // Three entries act at 1 s; ReloadLevel at 2 s needs no target.
            activator.entries.entries = new[] { Entry(shown, Action.Activate, 1), Entry(hidden, Action.Deactivate, 1), Entry(doomed, Action.Destroy, 1), Entry(null, Action.ReloadLevel, 2) };
        });
        Run(0.9f);
        // Testing doomed as a bool relies on a destroyed object comparing false, as Unity objects
        // do.
        Assert.True(!shown.activeSelf && hidden.activeSelf && doomed);
        Run(0.2f);
        Assert.True(shown.activeSelf && !hidden.activeSelf && !doomed);
        Assert.Equal(1, builds);
        Run(1);
        Assert.Equal(2, builds);
    }

    [Fact]
    public void TimedObjectDestructorDestroysAfterItsTimeoutDetachingChildrenWhenSet()
    {
        GameObject Destructor(bool detach, out GameObject child)
        {
            var go = new GameObject("Destructor");
            child = new GameObject("Child");
            child.transform.parent = go.transform;
            var destructor = go.AddComponent<TimedObjectDestructor>();
            // Private fields are set by name through Scenes.Serialize.
            Scenes.Serialize(destructor, "m_DetachChildren", detach);
            Scenes.Serialize(destructor, "m_TimeOut", 1f);
            return go;
        }
        GameObject keeping = null, keptChild = null, plain = null, plainChild = null;
        Build(() =>
        {
            keeping = Destructor(true, out keptChild);
            plain = Destructor(false, out plainChild);
        });
        Run(0.9f);
        Assert.True(keeping && plain);
        Run(0.2f);
        Assert.False(keeping || plain || plainChild);
        // With m_DetachChildren set the child survives, unparented; otherwise it is destroyed with
        // its parent.
        Assert.True(keptChild && keptChild.transform.parent == null);
    }
}
