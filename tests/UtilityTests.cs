using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;
using static UnityStandardAssets.Utility.TimedObjectActivator;

public class UtilityTests : Play
{
    [Fact]
    public void DayOrNightChoiceStoresTheModeAndLoadsGamePlay()
    {
        string loaded = null;
        DayModeSelectionController controller = null;
        Host.Builder = name =>
        {
            loaded = name;
            controller = new GameObject("Controller").AddComponent<DayModeSelectionController>();
            controller.loading = new GameObject("Loading");
            controller.loading.SetActive(false);
        };
        Host.Load("DaySelection");
        controller.NightModeClicked();
        Assert.True(controller.loading.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DayNightMode", -1));
        Host.Frame();
        Assert.Equal("GamePlay", loaded);
    }

    [Fact]
    public void DayNightChangerAppliesTheStoredMode()
    {
        DayNightChangerController changer = null;
        var daySkybox = new Material();
        var nightSkybox = new Material();
        Host.Builder = _ =>
        {
            changer = new GameObject("Changer").AddComponent<DayNightChangerController>();
            changer.dayLight = new GameObject("DayLight");
            changer.nightLight = new GameObject("NightLight");
            changer.dayGO = new GameObject("Day");
            changer.nightGO = new GameObject("Night");
            changer.daySkybox = daySkybox;
            changer.nightSkybox = nightSkybox;
        };
        PlayerPrefs.SetInt("DayNightMode", 1);
        Host.Load("GamePlay");
        Host.Frame();
        Assert.Equal(new[] { false, true, false, true }, new[] { changer.dayLight.activeSelf, changer.nightLight.activeSelf, changer.dayGO.activeSelf, changer.nightGO.activeSelf });
        Assert.Same(nightSkybox, RenderSettings.skybox);

        changer.ChangeToDay();
        Assert.Equal(new[] { true, false, true, false }, new[] { changer.dayLight.activeSelf, changer.nightLight.activeSelf, changer.dayGO.activeSelf, changer.nightGO.activeSelf });
        Assert.Same(daySkybox, RenderSettings.skybox);
    }

    [Fact]
    public void SmoothFollowEasesTheShortWayRoundThenTrailsTheTarget()
    {
        Transform camera = null, car = null;
        Build(() =>
        {
            car = new GameObject("Car").transform;
            car.eulerAngles = new Vector3(0, 270, 0);
            camera = new GameObject("Camera").transform;
            var follow = camera.gameObject.AddComponent<SmoothFollow>();
            Set(follow, "target", car);
            Set(follow, "rotationDamping", 2.5f);
            Set(follow, "heightDamping", 2.5f);
        });
        Host.Frame();
        // 5% of the way from yaw 0 to 270 the short way is -4.5 degrees, and 5% of the height 5.
        Assert.Equal(355.5f, camera.eulerAngles.y, 1);
        Assert.Equal(0.78f, camera.position.x, 2);
        Assert.Equal(0.25f, camera.position.y, 2);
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
            activator.entries.entries = new[] { Entry(shown, Action.Activate, 1), Entry(hidden, Action.Deactivate, 1), Entry(doomed, Action.Destroy, 1), Entry(null, Action.ReloadLevel, 2) };
        });
        Run(0.9f);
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
            Set(destructor, "m_DetachChildren", detach);
            Set(destructor, "m_TimeOut", 1f);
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
        Assert.True(keptChild && keptChild.transform.parent == null);
    }
}
