/*
 * Checks the playable hero and level controls through the simulated engine: the pause, settings
 * and weapon menus and their effect on time scale and controls, the F3 debug overlay, the death
 * screen, walking, jumping and lives, and bullets. Armed builds a Bullet prefab in Resources, a
 * main camera and a crosshair so that shots can be fired with a mouse tap, and Shot fires one and
 * returns it by tag. Scene tests register scenes with setup code, load one, and check which scene
 * is active afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HeroTests : Host
{
    // The hero with a gun aiming at a crosshair, a camera, and the Bullet prefab (sparks, mark, blood) in Resources.
    static CH_movement Armed()
    {
        // The bullet needs a tag so Shot and the tests can find it, and a sprite renderer to show
        // the chosen gun's sprite.
        GameObject b = Obj("Bullet", tag: "bullet");
        b.AddComponent<SpriteRenderer>();
        Box(b, 0.2f);
        var u = b.AddComponent<Bullet>();
        // Four distinct sprites let a test tell which gun fired by the sprite a bullet shows.
        for (int i = 0; i < 4; i++) u.sprites[i] = new Sprite();
        u.iskry = Engine.Prefab(Obj("iskry", tag: "iskry"));
        u.sled = Engine.Prefab(Obj("sled", tag: "sled"));
        u.krov = Engine.Prefab(Obj("krov", tag: "krov"));
        // Registered as a resource named Bullet so the shooting code can load it by that name.
        Engine.AddResource("Bullet", b);
        // The camera sits at z -10, so a screen point maps onto the z 0 plane where the hero is.
        New<Camera>("cam", tag: "MainCamera").transform.position = new Vector3(0, 0, -10);
        CH_movement h = Hero();
        h.GetComponent<Ch_Shooting>().prizel = New<PRIZEL>("prizel");
        return h;
    }

    /// <summary>
    /// Taps the left mouse button and returns the bullet that tap created; with several in the
    /// scene, FindGameObjectWithTag returns just one of them.
    /// </summary>
    static Bullet Shot()
    {
        Engine.Tap(KeyCode.Mouse0);
        return GameObject.FindGameObjectWithTag("bullet").GetComponent<Bullet>();
    }

    [Fact]
    public void LevelPausesPicksGunRestartsAndLeaves()
    {
        // Set inside the scene setup, so it always refers to the levels object of the last loaded
        // lvl.
        levels lv = null;
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("lvl", () =>
        {
            lv = New<levels>("lv");
            lv.player = Armed().gameObject;
            (lv.pan, lv.sm, lv.mm, lv.wm, lv.anim) = (Obj("pan"), Obj("sm"), Obj("mm"), Obj("wm"), Obj("anim"));
            lv.pan.SetActive(false); lv.sm.SetActive(false); lv.wm.SetActive(false);
        });
        SceneManager.LoadScene("lvl");
        Engine.Step();
        var m = lv.player.GetComponent<CH_movement>();
        var s = lv.player.GetComponent<Ch_Shooting>();
        // Escape pauses: the panel shows, time stops and the hero can neither move nor shoot.
        Engine.Tap(KeyCode.Escape);
        Assert.True(lv.pan.activeSelf && Time.timeScale == 0 && !m.enabled && !s.enabled);
        // Tab and a click while paused open no weapon menu and fire nothing.
        Engine.Tap(KeyCode.Tab);
        Engine.Tap(KeyCode.Mouse0);
        Assert.True(!lv.wm.activeSelf && Tagged("bullet").Length == 0);
        Engine.Tap(KeyCode.Escape);
        Assert.True(!lv.pan.activeSelf && Time.timeScale == 1 && m.enabled && s.enabled);

        // With the settings menu open, Escape keeps the game paused instead of resuming.
        Engine.Tap(KeyCode.Escape);
        lv.SettingsMenu();
        Engine.Tap(KeyCode.Escape);
        Assert.True(lv.pan.activeSelf && lv.sm.activeSelf && Time.timeScale == 0);
        // After returning to the pause menu, Escape resumes and mm is shown.
        lv.returnPauseMenu();
        Engine.Tap(KeyCode.Escape);
        Assert.True(!lv.pan.activeSelf && lv.mm.activeSelf && Time.timeScale == 1 && m.enabled);

        // Tab opens the weapon menu with time slowed to 0.01 and shooting off; Escape there does
        // not pause.
        Engine.Tap(KeyCode.Tab);
        Assert.True(lv.wm.activeSelf && Time.timeScale == 0.01f && !s.enabled);
        Engine.Tap(KeyCode.Escape);
        Assert.False(lv.pan.activeSelf);
        // wep3 closes the menu, restores time and shooting, and the next bullet shows sprites[2].
        lv.wep3();
        Assert.True(!lv.wm.activeSelf && Time.timeScale == 1 && s.enabled);
        Bullet b = Shot();
        Engine.Step();
        Assert.Equal(b.sprites[2], b.GetComponent<SpriteRenderer>().sprite);

        levels old = lv;
        // P reloads lvl, so the old levels is destroyed and the setup assigns a new one.
        Engine.Tap(KeyCode.P);
        Assert.True(!old && lv && SceneManager.GetActiveScene().name == "lvl");
        // Time is stopped before leaving to check that leavetomenu restores a time scale of 1.
        Time.timeScale = 0;
        lv.leavetomenu();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DebugOverlayTogglesListsScenesAndGoesToTypedScene()
    {
        otladka o = null;
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("lvl", () =>
        {
            o = New<otladka>();
            o.debug = Obj("panel");
            o.debug.SetActive(false);
            var d = o.debug.AddComponent<debug>();
            (d.sceny, d.input, d.screenText) = (New<TMP_Text>(), New<TMP_InputField>(), Label());
        });
        SceneManager.LoadScene("lvl");
        Engine.Step();
        // F3 shows the panel, which lists each scene as its name, two spaces and its build index
        // in brackets.
        Engine.Tap(KeyCode.F3);
        Assert.True(o.debug.activeSelf);
        var d = o.debug.GetComponent<debug>();
        Assert.Equal("MainMenu  (0)\nlvl  (1)\n", d.sceny.text);
        Assert.Contains("Current Scene: lvl (1)", d.screenText.text);
        Engine.Tap(KeyCode.F3);
        Assert.False(o.debug.activeSelf);

        // An unknown scene name shows error in the input by 0.6 s and clears it by 0.8 s.
        d.input.text = "nowhere";
        d.GoToScene();
        Engine.Wait(0.6f);
        Assert.Equal("error", d.input.text);
        Engine.Wait(0.2f);
        Assert.Equal("", d.input.text);
        d.input.text = "MainMenu";
        d.GoToScene();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DeathScreenStopsTimeTypesLineThenAnswersAndExits()
    {
        Engine.AddScene("menu", () => { });
        Engine.AddScene("again", () => { });
        // Each panel gets an image, a child label and starts hidden, so the test can read its text
        // and see when it is shown.
        GameObject P(string n)
        {
            GameObject g = Obj(n);
            g.AddComponent<Image>();
            Label("t", g);
            g.SetActive(false);
            return g;
        }
        var d = New<scrnfordeath>();
        d.nodes = new[] { new replics { text = "ty umer", var1 = "da", var2 = "net" }, new replics { text = "snova", var1 = "ok", var2 = "vyhod" } };
        (d.lord, d.head, d.but1, d.but2) = (P("lord"), P("head"), P("b1"), P("b2"));
        d.audioSource = d.gameObject.AddComponent<AudioSource>();
        (d.scene, d.scene2) = ("menu", "again");
        // Seeding, drawing the index, then reseeding with the same value makes the screen's own
        // draw land on the same entry, assuming it draws once in the same way.
        Random.InitState(3);
        replics r = d.nodes[Random.Range(0, 2)];
        Random.InitState(3);
        // By 1.9 s time has stopped and the chosen line is on the lord panel, but the answers are
        // not shown yet.
        Engine.Wait(1.9f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(r.text, d.lord.GetComponentInChildren<Text>().text);
        Assert.False(d.but1.activeSelf);
        // Half a second later both buttons carry the chosen entry's answers.
        Engine.Wait(0.5f);
        Assert.Equal(r.var1, d.but1.GetComponentInChildren<Text>().text);
        Assert.Equal(r.var2, d.but2.GetComponentInChildren<Text>().text);

        // ext goes to scene and trgn to scene2; each leaves time running at normal speed.
        d.ext();
        Engine.Step();
        Assert.True(SceneManager.GetActiveScene().name == "menu" && Time.timeScale == 1);
        Time.timeScale = 0;
        d.trgn();
        Engine.Step();
        Assert.True(SceneManager.GetActiveScene().name == "again" && Time.timeScale == 1);
    }

    [Fact]
    public void HeroWalksJumpsOnlyWhileEnabledAndDiesOnLastLife()
    {
        CH_movement h = Hero();
        var rb = h.GetComponent<Rigidbody2D>();
        // Ten frames holding D move the hero 1 unit, that is 0.1 per frame, and four frames of A
        // bring it back to 0.6.
        Engine.Press(KeyCode.D);
        Engine.Step(10);
        Engine.Release(KeyCode.D);
        Assert.Equal(1f, h.transform.position.x, 3);
        Engine.Press(KeyCode.A);
        Engine.Step(4);
        Engine.Release(KeyCode.A);
        Assert.Equal(0.6f, h.transform.position.x, 3);
        // Space sets the vertical velocity to exactly jumpForce.
        Engine.Tap(KeyCode.Space);
        Assert.Equal(h.jumpForce, rb.velocity.y);

        rb.velocity = Vector2.zero;
        // With the movement component disabled, neither keys nor a jump affect the hero.
        h.enabled = false;
        Engine.Press(KeyCode.D);
        Engine.Tap(KeyCode.Space);
        Engine.Step(5);
        Assert.Equal(0.6f, h.transform.position.x, 3);
        Assert.Equal(0, rb.velocity.y);

        // The death screen is found through its parent, the canvas tagged death, and is hidden
        // until the last life.
        GameObject screen = Obj("deathscreen", Obj("canvas", tag: "death"));
        screen.SetActive(false);
        // Two hits leave one life and no death screen; the third shows it.
        h.ReceiveDamage();
        h.ReceiveDamage();
        Assert.True(h.lives == 1 && !screen.activeSelf);
        h.ReceiveDamage();
        Assert.True(screen.activeSelf);
    }

    [Fact]
    public void ShotsFlyToCrosshairExpireAndHitBlocksUnitsEnemies()
    {
        CH_movement h = Armed();
        var gun = h.GetComponent<Ch_Shooting>();
        // 216 pixels right of and above the screen centre is expected to put the crosshair at (2,
        // 2, 0).
        Engine.Mouse(960 + 216, 540 + 216);
        Engine.Step();
        Assert.Equal(new Vector3(2, 2, 0), gun.prizel.transform.position);

        // One bullet exists per shot and its Parent is the hero.
        Bullet b = Shot();
        Assert.True(Tagged("bullet").Length == 1 && b.Parent == h.gameObject);
        // Aimed at (2, 2), the bullet flies along x equals y, is past x 10 at 0.9 s and is gone by
        // 1.1 s.
        Engine.Wait(0.9f);
        Assert.True(b && b.transform.position.x > 10 && b.transform.position.x == b.transform.position.y);
        Engine.Wait(0.2f);
        Assert.False(b);
        // Gun 3's bullets last between 0.26 and 0.32 s.
        gun.gunchange(3);
        b = Shot();
        Engine.Wait(0.26f);
        Assert.True(b);
        Engine.Wait(0.06f);
        Assert.False(b);

        gun.gunchange(1);
        GameObject t = Obj("block");
        t.transform.position = new Vector3(3, 3, 0);
        Box(t);
        var block = t.AddComponent<Bullet_block>();
        // Hitting a Bullet_block destroys the bullet and leaves one iskry and one sled.
        b = Shot();
        Engine.Wait(0.4f);
        Assert.True(!b && Tagged("iskry").Length == 1 && Tagged("sled").Length == 1);
        // Swapping the block for a Unit makes a hit spawn one more iskry.
        Object.Destroy(block);
        var unit = t.AddComponent<Unit>();
        b = Shot();
        Engine.Wait(0.4f);
        Assert.True(!b && Tagged("iskry").Length == 2);
        // Gun 4's bullet is still alive after crossing the Unit and spawns no iskry.
        gun.gunchange(4);
        b = Shot();
        Engine.Wait(0.4f);
        Assert.True(b && Tagged("iskry").Length == 2);
        // The wait lets that bullet expire before the target becomes an Enemy.
        Engine.Wait(1);
        Object.Destroy(unit);
        // A hit on an Enemy destroys the bullet and leaves one krov, with one sled in the scene.
        t.AddComponent<Enemy>();
        b = Shot();
        Engine.Wait(0.4f);
        Assert.True(!b && Tagged("krov").Length == 1 && Tagged("sled").Length == 1);
    }
}
