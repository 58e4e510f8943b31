/*
 * Exercises interaction zones by placing a hero or rigidbody at chosen x positions, stepping
 * frames and tapping keys, then checking prompts, scene loads, animations, object activity and
 * spawned drones. Zone builds a trigger at an x position. Move shifts an actor and advances one
 * frame, so enter and exit reactions happen before the next assertion. FinishLoad completes the
 * paused loading-screen path that the scene-changing zones share. An actor at 0 sits inside a zone
 * built at 0, and one moved 5 units away is outside it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TriggerTests : Host
{
    /// <summary>
    /// Prompt text that most zones are expected to write while the hero is inside; teleport_script
    /// is checked against a different prompt in its own test.
    /// </summary>
    const string Prompt = "Нажмите F для взаимодействия";

    /// <summary>
    /// Stepping right after the move gives the new overlap one frame to register before the caller
    /// asserts.
    /// </summary>
    static void Move(Component c, float x, float y = 0)
    {
        c.transform.position = new Vector3(x, y, 0);
        Engine.Step();
    }

    /// <summary>
    /// Box gives the zone its collider, and x defaults to 0, so a hero moved to 0 lands inside the
    /// zone.
    /// </summary>
    static T Zone<T>(float x = 0) where T : MonoBehaviour
    {
        var z = New<T>("zone");
        z.transform.position = new Vector3(x, 0, 0);
        Box(z.gameObject);
        return z;
    }

    // Steps the held-back load to 0.9, then a key press lets the scene in.
    static void FinishLoad(GameObject annotation, Slider bar)
    {
        // Time stays frozen at zero while the panel waits, and the space tap is what brings the
        // time scale back to 1.
        Engine.Step(4);
        Assert.Equal(0.9f, bar.value);
        Assert.True(annotation.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Engine.Tap(KeyCode.Space);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ChangeSceneTriggerLoadsDirectlyOrBehindTheLoadingPanelOnce()
    {
        Engine.AddScene("1", () => { });
        Engine.AddScene("2", () => { });
        Text annot = Label("annot", tag: "annot");
        CH_movement hero = Hero(5);
        var z = Zone<ChangeSceneTrigger>();
        Move(hero, 0);
        Assert.Equal(Prompt, annot.text);
        Move(hero, 5);
        Assert.Equal("", annot.text);
        Move(hero, 0);
        // Without the loading screen, F loads scene 1 straight away.
        Engine.Tap(KeyCode.F);
        Assert.Equal("1", SceneManager.GetActiveScene().name);

        // A new label, hero and zone are set up for the second case, which goes through the
        // loading panel.
        Label("annot", tag: "annot");
        hero = Hero(5);
        z = Zone<ChangeSceneTrigger>();
        z.WithLoadingScreen = true;
        z.loadpan = Off("loadpan");
        z.annotation = Off("annotation");
        z.bar = New<Slider>();
        Move(hero, 0);
        Engine.Tap(KeyCode.F);
        Assert.True(z.loadpan.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The target changes after the first tap, yet the load still ends in scene 1, so the
        // second tap must not start another load.
        z.SceneToGo = "2";
        Engine.Tap(KeyCode.F);
        FinishLoad(z.annotation, z.bar);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstmmetWaitsForTheRadioThenLoadsNextLevel()
    {
        Engine.AddScene("next", () => { });
        CH_movement hero = Hero(5);
        var z = Zone<firstmmet>();
        z.text2 = Label().gameObject;
        z.nextlvl = "next";
        z.loadpan = Off("loadpan");
        z.annotation = Off("annotation");
        z.bar = New<Slider>();
        z.radio = Obj("radio");
        Move(hero, 0);
        Engine.Tap(KeyCode.F);
        // While radio exists, F does nothing: there is no prompt text and no loading panel.
        Assert.Equal("", z.text2.GetComponent<Text>().text);
        Assert.False(z.loadpan.activeSelf);

        Object.Destroy(z.radio);
        // Leaving and re-entering after the radio is gone makes the zone offer the prompt again.
        Move(hero, 5);
        Move(hero, 0);
        Assert.Equal(Prompt, z.text2.GetComponent<Text>().text);
        Engine.Tap(KeyCode.F);
        Engine.Tap(KeyCode.F);
        Assert.True(z.loadpan.activeSelf);
        FinishLoad(z.annotation, z.bar);
        Assert.Equal("next", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TeleportFadesThenMovesTheCharacterOnce()
    {
        var z = Zone<teleport_script>();
        z.text2 = Label().gameObject;
        z.blackscr = New<Animation>();
        z.telepirtTarget = Obj("target");
        z.telepirtTarget.transform.position = new Vector3(20, 0, 0);
        Rigidbody2D ch = New<Rigidbody2D>("ch", tag: "999");
        Box(ch.gameObject, 1, false);
        z.character = ch.gameObject;
        ch.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Move(ch, 0);
        Assert.Equal("Press F to interact", z.text2.GetComponent<Text>().text);
        Engine.Tap(KeyCode.F);
        Assert.True(z.blackscr.isPlaying);
        // Half a second into the fade, a second F must not start another teleport, and the move to
        // 20 has happened by the next half second.
        Engine.Wait(0.5f);
        Engine.Tap(KeyCode.F);
        Engine.Wait(0.5f);
        Assert.Equal(new Vector3(20, 0, 0), ch.transform.position);
        // After the character is moved back by hand, waiting a second shows that it is not pulled
        // to the target again.
        Move(ch, -20);
        Engine.Wait(1);
        Assert.Equal(new Vector3(-20, 0, 0), ch.transform.position);
    }

    [Fact]
    public void PereulkiPlaysTheTransitionAndSwapsTerrains()
    {
        CH_movement hero = Hero(5);
        var z = Zone<pereulki>();
        z.text2 = Label().gameObject;
        z.canvas = Off("canvas");
        z.call = Off("call");
        z.terrainin = Off("in");
        z.terrainout = Obj("out");
        z.animator = New<Animator>();
        z.animator.enabled = false;
        Move(hero, 0);
        Assert.Equal(Prompt, z.text2.GetComponent<Text>().text);
        Engine.Tap(KeyCode.F);
        Assert.True(z.animator.enabled && z.canvas.activeSelf);
        Assert.Equal("perehodiin", z.animator.lastPlayed);
        // By one second the terrains have swapped, by three seconds the second clip is playing,
        // and by four seconds the animator is disabled.
        Engine.Wait(1);
        Assert.True(z.terrainin.activeSelf);
        Assert.False(z.terrainout.activeSelf);
        Engine.Wait(2);
        Assert.True(z.animator.enabled && z.animator.lastPlayed == "perehodibd");
        Engine.Wait(1);
        Assert.False(z.animator.enabled);
    }

    [Fact]
    public void TeleportIgnoresThePlayerTagAndPereulkiWaitsWhileTheCallIsUp()
    {
        CH_movement hero = Hero(5);
        var t = Zone<teleport_script>();
        t.text2 = Label().gameObject;
        var z = Zone<pereulki>(10);
        z.text2 = Label().gameObject;
        z.canvas = Off("canvas");
        z.call = Obj("call");
        z.animator = New<Animator>();
        z.animator.enabled = false;
        Move(hero, 0);
        // The hero gets no teleport prompt. The pereulki zone shows its wait message because call
        // is active, and F then starts nothing.
        Assert.Equal("", t.text2.GetComponent<Text>().text);
        Move(hero, 10);
        Assert.Equal("Подождите", z.text2.GetComponent<Text>().text);
        Engine.Tap(KeyCode.F);
        Assert.False(z.canvas.activeSelf || z.animator.enabled);
    }

    [Fact]
    public void LiftOpensPromptsShowsDialogueAndCloses()
    {
        Text annot = Label("annot", tag: "annot");
        GameObject dialogue = Off("dialogue", Obj("big", tag: "bigdialogue"));
        CH_movement hero = Hero(5);
        var z = Zone<lifttrigger>();
        z.animator = New<Animator>();
        Move(hero, 0);
        // Entering plays the open animation and shows the prompt, F activates the dialogue, and
        // leaving plays close and clears the prompt.
        Assert.Equal("open", z.animator.lastPlayed);
        Assert.Equal(Prompt, annot.text);
        Engine.Tap(KeyCode.F);
        Assert.True(dialogue.activeSelf);
        Move(hero, 5);
        Assert.Equal("close", z.animator.lastPlayed);
        Assert.Equal("", annot.text);
    }

    [Fact]
    public void DoorOpensAtTheFirstMarkAndLocksPastTheSecond()
    {
        CH_movement hero = Hero();
        var d = New<dverbtrigger>("door");
        BoxCollider2D wall = Box(d.gameObject, 1, false);
        wall.enabled = false;
        d.animator = New<Animator>();
        d.firsttrig = Obj("m1");
        d.firsttrig.transform.position = new Vector3(2, 0, 0);
        d.secondtrig = Obj("m2");
        d.secondtrig.transform.position = new Vector3(4, 0, 0);
        Engine.Step();
        Assert.Null(d.animator.lastPlayed);
        // The markers sit at x 2 and 4. At 3 the hero is past the first only, so the door opens.
        // At 5 it is past both, so the door closes, enables its collider and disables itself.
        Move(hero, 3);
        Assert.Equal("New Animation", d.animator.lastPlayed);
        Move(hero, 5);
        Assert.Equal("close", d.animator.lastPlayed);
        Assert.True(wall.enabled);
        Assert.False(d.enabled);
    }

    [Fact]
    public void TriggerShowsOrHidesTheOutsideAndRain()
    {
        CH_movement hero = Hero(5);
        GameObject house = Off("house"), rain = Off("rain");
        var exit = Zone<TRIGGER>(0);
        var enter = Zone<TRIGGER>(10);
        exit.type_exit = true;
        exit.house_outer = enter.house_outer = house;
        exit.dojd = enter.dojd = rain;
        // The exit zone at 0 shows the house exterior and the rain, and the enter zone at 10 hides
        // them, because both zones share the same two objects.
        Move(hero, 0);
        Assert.True(house.activeSelf && rain.activeSelf);
        Move(hero, 10);
        Assert.False(house.activeSelf || rain.activeSelf);
    }

    [Fact]
    public void ProjectorSpawnsADroneEveryFiveSecondsAfterEntry()
    {
        Engine.AddResource("DRONE_REDIS", Obj("drone", tag: "drone"));
        CH_movement hero = Hero(20);
        Zone<projectorscript>(3);
        // Six seconds before entry spawn nothing, so the timer only starts once the hero reaches
        // the projector.
        Engine.Wait(6);
        Assert.Empty(Tagged("drone"));
        Move(hero, 3);
        Engine.Wait(4.9f);
        Assert.Empty(Tagged("drone"));
        Engine.Wait(0.1f);
        GameObject[] drones = Tagged("drone");
        // The first drone appears five seconds after entry at (13, 10), 10 to the right of and 10
        // above the projector at x 3, and a second one follows five seconds later.
        Assert.Equal(new Vector3(13, 10, 0), Assert.Single(drones).transform.position);
        Engine.Wait(5);
        Assert.Equal(2, Tagged("drone").Length);
    }
}
