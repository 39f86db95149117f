/*
 * Checks an object kept across scene loads and two listeners that switch a target when a named
 * EventManager event fires. Tests load scenes or trigger events, step or run time, then check
 * activity. The == null checks rely on Unity's overloaded equality, which is true once an object
 * has been destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ObjectEventTests
{
    [Fact]
    public void PersistentObjectSurvivesFromSceneZeroOnly()
    {
        World.Fresh();
        EthanDoNotDestroy kept = World.Make<EthanDoNotDestroy>("Ethan");
        SceneManager.LoadScene(10);
        Host.Step();
        Assert.False(kept == null);
        Assert.True(kept.gameObject.activeSelf);

        // A second instance made outside scene 0 is deactivated at once and destroyed on the next
        // load, while the first survives.
        EthanDoNotDestroy copy = World.Make<EthanDoNotDestroy>("Ethan");
        Assert.False(copy.gameObject.activeSelf);
        SceneManager.LoadScene(11);
        Host.Step();
        Assert.True(copy == null);
        Assert.False(kept == null);

        // Back in scene 0: its copy there is not kept a second time.
        SceneManager.LoadScene(0);
        Host.Step();
        copy = World.Make<EthanDoNotDestroy>("Ethan");
        SceneManager.LoadScene(10);
        Host.Step();
        Assert.True(copy == null);
        Assert.True(kept.gameObject.activeSelf);
    }

    [Fact]
    public void EventSwitchesTargetUntilOperatorIsDisabled()
    {
        World.Fresh();
        var target = new GameObject("Target");
        EventGameObjectOperation off = World.Make<EventGameObjectOperation>("Off", o => { o.TargetObject = target; o.EventNameToListen = "HIDE"; });
        EventGameObjectOperation on = World.Make<EventGameObjectOperation>("On", o => { o.TargetObject = target; o.EventNameToListen = "SHOW"; o.isToActivate = true; });

        EventManager.TriggerEvent("HIDE");
        Assert.False(target.activeSelf);
        EventManager.TriggerEvent("SHOW");
        Assert.True(target.activeSelf);

        // With the HIDE operator's object disabled, its event no longer switches the target off.
        off.gameObject.SetActive(false);
        EventManager.TriggerEvent("HIDE");
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void EventDeactivatesObjectAfterItsDelay()
    {
        World.Fresh();
        var target = new GameObject("Target");
        World.Make<EventDelayObjectDeactivate>("Deactivator", d => { d.DeactivatingObject = target; d.EventNameToListen = "LATER"; d.delayTime = 3f; });
        EventManager.TriggerEvent("LATER");
        // 2.9 s and then 3.1 s in total bracket the 3 s delay.
        World.Run(2.9f);
        Assert.True(target.activeSelf);
        World.Run(0.2f);
        Assert.False(target.activeSelf);
    }
}
