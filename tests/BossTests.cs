/*
 * Drives the boss-fight scripts frame by frame with Engine.Step and Engine.Wait and checks the
 * scene they leave behind: hazards that hurt the hero or break on bullets, a sword and shield, and
 * a minigame with staged waves, a shooting player and enemies that kill it. Every scripted object
 * is built by E, which gives it one fixed set of parts and wires them into the script's public
 * fields by type, so each test sets only the fields that matter to it. Mini fills the canvas,
 * screens and root that Kills and the minigame tests read, so Kills works only after Mini has run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : Host
{
    /// <summary>
    /// Filled by Mini; root is made again by Kills, or by the test itself, whenever an earlier kill
    /// has destroyed it.
    /// </summary>
    GameObject cv, ds, fs, root;

    /// <summary>
    /// A plain object at (x, 0); the tests put objects meant to touch at the same x and keep the
    /// others 100 apart.
    /// </summary>
    static GameObject At(float x) { var g = Obj(); g.transform.position = new Vector3(x, 0); return g; }

    /// <summary>
    /// A UI object with a RectTransform at local (x, y), optionally parented and tagged; minigame
    /// objects are placed and checked by local position under the canvas.
    /// </summary>
    static GameObject Ui(float x, float y = 0, GameObject p = null, string tag = null)
    {
        var g = Obj("ui", p, tag);
        g.AddComponent<RectTransform>().localPosition = new Vector3(x, y);
        return g;
    }

    // A trigger with its parts, wired into the script's fields.
    static T E<T>(GameObject g, float speed = 500) where T : Component
    {
        Box(g, 10);
        // Parts are tried in this order and a later match overwrites an earlier one, so a field
        // typed Component ends up with the Image, while GameObject and Transform fields get g and
        // its transform.
        object[] parts = { g, g.transform, g.AddComponent<AudioSource>(), g.AddComponent<Rigidbody2D>(), g.AddComponent<SpriteRenderer>(), g.AddComponent<Animator>(), g.AddComponent<Image>() };
        T c = g.AddComponent<T>();
        foreach (var f in typeof(T).GetFields())
        {
            // Any field named speed gets the speed argument, 500 unless the caller gives another.
            if (f.Name == "speed") f.SetValue(c, speed);
            // Fields typed exactly as Object are skipped, because every part would fit them.
            foreach (object o in parts) if (f.FieldType != typeof(Object) && f.FieldType.IsInstanceOfType(o)) f.SetValue(c, o);
        }
        return c;
    }

    static Bullet Shot(float x, GameObject i) { var b = E<Bullet>(At(x)); b.time = 9; b.iskry = i; return b; }

    /// <summary>
    /// Passes only if o survives n - 1 more steps and is destroyed on the nth, so Gone(x, 200) pins
    /// a lifetime to exactly 200 steps from now.
    /// </summary>
    static void Gone(Object o, int n) { Engine.Step(n - 1); Assert.True(o); Engine.Step(); Assert.False(o); }

    /// <summary>
    /// Steps until c holds, failing the test rather than looping forever once 500 steps pass
    /// without it.
    /// </summary>
    static void Until(System.Func<bool> c) { for (int i = 0; !c(); i++) { Assert.True(i < 500); Engine.Step(); } }

    /// <summary>
    /// Builds the minigame scene: a root tagged minigamemolb, a canvas tagged molbimage with a
    /// sound source, hidden death and final screens under parents tagged death and final, and a
    /// player on the canvas whose collider is set not to be a trigger and whose flash image starts
    /// hidden.
    /// </summary>
    molbplayer Mini()
    {
        root = Obj("root", tag: "minigamemolb");
        cv = Ui(0, 0, null, "molbimage");
        cv.AddComponent<AudioSource>();
        (ds = Obj("deathscreen", Obj("d", tag: "death"))).SetActive(false);
        (fs = Obj("finalscreen", Obj("f", tag: "final"))).SetActive(false);
        var p = E<molbplayer>(Ui(0, 0, cv, "molbplayer"));
        p.GetComponent<BoxCollider2D>().isTrigger = false;
        (p.image = Obj("img")).SetActive(false);
        return p;
    }

    /// <summary>
    /// Reports whether touching e kills the minigame player. e is moved 900 up and stepped, then
    /// put back on the origin and stepped, because Physics2D sends Enter only for a pair that newly
    /// overlaps, so a hazard left in place would send nothing. A kill shows as the root destroyed
    /// and the death screen shown; the root is remade and the screen hidden first so every call
    /// starts fresh.
    /// </summary>
    bool Kills(Component e)
    {
        root = root ? root : Obj("root", tag: "minigamemolb");
        ds.SetActive(false);
        e.transform.localPosition = new Vector3(0, 900); Engine.Step();
        e.transform.localPosition = Vector3.zero; Engine.Step();
        return !root && ds.activeSelf;
    }

    [Fact]
    public void IbarruryHazardsHurtTheHeroAndFallToBulletsShieldsAndBlocks()
    {
        CH_movement hero = Hero();
        hero.lives = 9;
        // The light shares x 0 with group 0, the bullet sits at 100, the shield at 200 and the
        // block at 300, so group i below, placed at i * 100, meets only the item in its own
        // column.
        var light = E<ibarrurylight>(At(0));
        Shot(100, Engine.Prefab(Obj("iskry")));
        E<shieldibarrury>(At(200));
        E<Bullet_block>(At(300));
        var g = new Component[4][];
        for (int i = 0; i < 4; i++)
        {
            var sur = E<ibarrurysur>(At(i * 100));
            sur.minspeed = 1; sur.maxspeed = 3;
            // Each group holds a fire, a laser moving at speed 2, and a sur.
            g[i] = new Component[] { E<ibarruryfire>(At(i * 100)), E<ibarrurylaser>(At(i * 100), 2), sur };
        }
        Engine.Step();
        Assert.Equal(5, hero.lives);
        Assert.True(light && g[0].All(h => h) && g[3][2]);
        // Fire and laser break on the bullet, the shield and the block; the whole group on the
        // bullet goes, while the sur on the block survives and is made static.
        Assert.False(g[1].Any(h => h) || g[2][0] || g[2][1] || g[3][0] || g[3][1]);
        Assert.Equal(RigidbodyType2D.Static, g[3][2].GetComponent<Rigidbody2D>().bodyType);
        var rb = g[0][2].GetComponent<Rigidbody2D>();
        // Group 0's sur gets a random leftward speed between its minspeed 1 and maxspeed 3, plus a
        // fixed 0.5 upward and a spin of 720.
        Assert.InRange(rb.velocity.x, -3, -1);
        Assert.True(rb.velocity.y == 0.5f && rb.angularVelocity == 720);

        Engine.Step(50);
        // -2.04 is 2.04 units to the left over the 51 steps so far at speed 2, that is 0.04 a
        // step.
        Assert.Equal(-2.04f, g[0][1].transform.position.x, 3);
        // From here the laser lasts exactly 200 more steps and the sur 500.
        Gone(g[0][1], 200);
        Gone(g[0][2], 500);
    }

    [Fact]
    public void IbarrurySwordStopsWhenShotAndShieldFlashesHurtsAndBreaks()
    {
        var sh = E<shieldibarrury>(At(0));
        sh.health = 5;
        var sr = sh.spriteRenderer;
        // The shield's sprite starts hidden so the flash from a hit can be seen.
        sr.enabled = false;
        var sw = E<ibarrurysword>(At(100));
        sw.shield = sh.gameObject;
        var rb = sw.GetComponent<Rigidbody2D>();
        var iskry = Engine.Prefab(Obj("iskry"));
        Engine.Step();
        // Swinging the sword sets its spin to 180 and leaves the shield down.
        sw.rotatingsword();
        Engine.Step();
        Assert.False(sh.show);
        Assert.Equal(180, rb.angularVelocity);

        // A bullet on the shield at x 0 shows its sprite for 13 steps, the hit step plus 12, and
        // plays its shield state.
        Shot(0, iskry);
        Engine.Step();
        Assert.True(sr.enabled);
        Engine.Step(12);
        Assert.True(sr.enabled);
        Engine.Step();
        Assert.False(sr.enabled);
        Assert.Equal("shield", sh.animator.lastPlayed);

        // A bullet on the sword at x 100 raises the shield and stops the spin.
        Shot(100, iskry);
        Engine.Step();
        Assert.True(sh.show);
        Assert.Equal(0, rb.angularVelocity);

        sh.showshield();
        Assert.True(sr.enabled && sh.show);
        var hero = Hero();
        Engine.Step();
        Assert.Equal(2, hero.lives);
        // A laser on the raised shield costs it one health, 5 down to 4.
        E<ibarrurylaser>(At(0));
        Engine.Step();
        Assert.Equal(4, sh.health);

        // Breaking the shield sets its destroyshield trigger and removes it 75 steps later.
        sh.destr();
        Assert.Contains("destroyshield", sh.animator.triggers);
        Gone(sh, 75);
    }

    [Fact]
    public void MinigameStagesTypeTheirLineRunWavesAndMoveOn()
    {
        var cv = Ui(0);
        var m = New<minigames>("m");
        Text lord = Label("lord");
        m.LORD = lord.gameObject;
        m.lordsource = New<AudioSource>();
        m.canvasforparent = cv;
        m.ballresp = Obj(); m.laserresp = Obj(); m.heartt = Obj();
        // Tagged prefabs, so the copies the stages spawn can be counted with Tagged.
        m.molbballRef = Engine.Prefab(Ui(0, 0, null, "molbball"));
        m.laserRef = Engine.Prefab(Ui(0, 0, null, "laser"));
        // Seven ball points and three laser points at distinct local positions, so each spawned
        // object can be traced to one of them.
        m.respawnballs = Enumerable.Range(0, 7).Select(i => Ui(i * 10, 7)).ToArray();
        m.respawnlaser = Enumerable.Range(0, 3).Select(i => Ui(i * 10, 9)).ToArray();
        m.node = new[]
        {
            new minigamesfolder { ballsm = true, ballsmcount = 2, lordphrases = "ab" },
            new minigamesfolder { laserm = true, lasermcount = 1, lordphrases = "cd" },
            new minigamesfolder { heartm = true, hearttime = 1, lordphrases = "ef" },
            new minigamesfolder { heartm = true, hearttime = 1, lordphrases = "gh" },
        };
        // A second fight, held back until the end, whose only stage is timed.
        var last = Object.Instantiate(m);
        (last.enabled, last.LORD, last.laserresp) = (false, Label().gameObject, Obj());
        // The copy gets its own LORD and laserresp so its effects are not mixed up with m's, and
        // it stays disabled until the first fight has looped.
        last.node = new[] { new minigamesfolder { laserm = true, lasermcount = 1, lordphrases = "i" } };
        // Three steps are enough for the first stage to show its whole line, ab.
        Engine.Step(3);
        Assert.Equal("ab", lord.text);
        Assert.True(m.ballresp.activeSelf && !m.heartt.activeSelf);
        // Balls are spawned under the canvas at a spawn point's local position.
        foreach (var b in Tagged("molbball"))
        {
            Assert.Equal(cv.transform, b.transform.parent);
            Assert.Contains(b.transform.localPosition, m.respawnballs.Select(p => p.transform.localPosition));
        }
        var tooth = Ui(0, 0, null, "molbtooth");
        var plat = Ui(0, 0, null, "molbplatform");
        Engine.Wait(3);
        Assert.False(m.LORD.activeSelf);

        // Moving to the laser stage removes teeth and platforms, turns the ball spawner off and
        // the laser spawner on, and keeps the balls already out.
        Until(() => lord.text.StartsWith("c"));
        Assert.True(Tagged("molbball").Length >= 2);
        Assert.False(tooth || plat || m.ballresp.activeSelf);
        Assert.True(m.laserresp.activeSelf);
        var l = Tagged("laser").Single();
        Assert.Contains(l.transform.localPosition, m.respawnlaser.Select(p => p.transform.localPosition));

        Until(() => lord.text.StartsWith("e"));
        Assert.True(m.heartt.activeSelf);
        // A heart stage with hearttime 1 lasts one second of game time, measured from the start of
        // its line e to the start of g.
        float t0 = Time.time;
        Until(() => lord.text.StartsWith("g"));
        Assert.Equal(1, Time.time - t0, 2);
        // After the last stage the fight goes back to one of the first two, whose lines begin with
        // a or c.
        Until(() => "ac".Contains(lord.text[0]));
        last.enabled = true;
        Engine.Wait(5);
        // Once enabled, the second fight has turned its laser spawner off within five seconds.
        Assert.False(last.laserresp.activeSelf);
    }

    [Fact]
    public void MinigamePlayerMovesFiresHomingShotsAndRidesPlatforms()
    {
        molbplayer p = Mini();
        p.rate = 0.1f;
        // Shots are a ballbullet of speed 100 tagged shot, made a prefab so firing clones it.
        p.ballbulletRef = Engine.Prefab(E<ballbullet>(Ui(0, 0, null, "shot"), 100).gameObject);
        Engine.Press(KeyCode.LeftArrow); Engine.Press(KeyCode.UpArrow);
        Engine.Step();
        // Left and up together give the player's speed of 500 on each axis.
        Assert.Equal(new Vector2(-500, 500), p.GetComponent<Rigidbody2D>().velocity);
        Engine.Release(KeyCode.LeftArrow); Engine.Release(KeyCode.UpArrow);
        Engine.Press(KeyCode.Space);
        Engine.Step(3);
        // Holding space with no ball or heart on the canvas fires nothing.
        Assert.Empty(Tagged("shot"));
        Engine.Release(KeyCode.Space);
        Engine.Step();
        p.transform.localPosition = Vector3.zero;

        Ui(300, 0, cv, "molbball");
        // Balls at 300 and 100 and a heart at (0, 200); the ball at 100 is the nearest target.
        var ball = Ui(100, 0, cv, "molbball");
        var heart = Ui(0, 200, cv, "molbheart");
        Engine.Press(KeyCode.Space);
        Engine.Step(2);
        var s = Tagged("shot").Single();
        Assert.True(p.image.activeSelf);
        Assert.Equal(cv.transform, s.transform.parent);
        // A shot starts at the player's local position under the canvas, and the flash image
        // lights as it fires.
        Assert.Equal(Vector3.zero, s.transform.localPosition);
        Engine.Step(5);
        Assert.False(p.image.activeSelf);
        Assert.Single(Tagged("shot"));
        // Seven steps with space held still give one shot, which flies right along y 0 toward the
        // nearer ball.
        Assert.True(s.transform.localPosition.x > 0 && s.transform.localPosition.y == 0);
        // With the heart at (0, 50) now nearer than the ball, the next shot goes straight up at
        // it.
        heart.transform.localPosition = new Vector3(0, 50);
        Engine.Step(3);
        var s2 = Tagged("shot")[1].transform.localPosition;
        Assert.True(s2.x == 0 && s2.y > 0);
        // Destroying the ball the first shot was chasing removes that shot within two steps.
        Object.Destroy(ball);
        Engine.Step(2);
        Assert.False(s);

        var pf = Ui(0, -300, cv, "molbplatform");
        Box(pf, 10, false);
        p.transform.localPosition = new Vector3(0, -300);
        Engine.Step();
        // Standing on the platform makes it the player's parent, and shots fired there start below
        // -250.
        Assert.Equal(pf.transform, p.transform.parent);
        Engine.Step(6);
        Assert.True(Tagged("shot").Last().transform.localPosition.y < -250);
        p.transform.position = Vector3.zero;
        Engine.Step();
        // Leaving the platform puts the player back under the canvas.
        Assert.Equal(cv.transform, p.transform.parent);
    }

    [Fact]
    public void MinigameEnemiesFadeMoveAndKillThePlayer()
    {
        Mini().transform.SetParent(Ui(50, 300, cv).transform);
        // A tagged ball at x 300 with speed 10, and an untagged ball at -300 that shares its spot
        // with a shot.
        var b = E<moleball>(Ui(300, 0, cv, "molbball"), 10);
        var b2 = E<moleball>(Ui(-300, 0, cv));
        E<ballbullet>(Ui(-300, 0, cv));
        var c0 = E<molbclaws>(Ui(-300, -300, cv), 100);
        var c1 = E<molbclaws>(Ui(300, -300, cv), 100);
        c1.transform.localRotation = Quaternion.Euler(0, 0, 90);
        var l = E<laserminigame>(Ui(300, 200, cv));
        var l2 = E<laserminigame>(Ui(200, 300, cv));
        l2.transform.localRotation = Quaternion.Euler(0, 0, 90);
        var h = E<molbheart>(Ui(0, 500, cv, "molbheart"));
        var pf = E<molbplafrom>(Ui(0, -500, cv), 600);
        var t = E<tooth>(Ui(500, 0, cv));
        Engine.Step();
        // One step into its fade-in the ball's alpha is 0.05.
        Assert.Equal(0.05f, b.GetComponent<Image>().color.a, 3);
        // The ball on the shot's spot is destroyed by it.
        Assert.False(b2);
        // The unturned laser keeps its place, while the one turned 90 degrees is moved onto x 0.
        Assert.Equal(new Vector3(300, 0), l.transform.localPosition);
        Assert.Equal(0, l2.transform.localPosition.x);
        // A fresh laser does not kill yet; the same laser kills once it has been out a while.
        Assert.False(Kills(l));

        Engine.Step(47);
        // The ball holds still for 48 steps, then moves left along y 0.
        Assert.Equal(300, b.transform.localPosition.x);
        Engine.Step();
        Assert.True(b.transform.localPosition.x < 300 && b.transform.localPosition.y == 0);
        Engine.Wait(1);
        Vector3 a = c0.transform.localPosition, a1 = c1.transform.localPosition;
        // After a second the unturned claw has moved right from -300, and the one turned 90
        // degrees has moved up from -300.
        Assert.True(a.x > -300 && a.y == -300 && a1.y > -300 && a1.x == 300);
        Assert.True(l && Kills(l) && Kills(b) && Kills(c0) && Kills(t));

        // lo and hi start at 0, so they record the farthest the heart and the platform swing to
        // each side over 130 steps: about 400 to 410 for the heart and 350 to 365 for the
        // platform.
        float[] lo = new float[2], hi = new float[2];
        var mv = new[] { h.transform, pf.transform };
        for (int i = 0; i < 130; i++)
        {
            Engine.Step();
            for (int k = 0; k < 2; k++)
            {
                lo[k] = System.Math.Min(lo[k], mv[k].localPosition.x);
                hi[k] = System.Math.Max(hi[k], mv[k].localPosition.x);
            }
        }
        Assert.InRange(hi[0], 400, 410);
        Assert.InRange(lo[0], -410, -400);
        Assert.InRange(hi[1], 350, 365);
        Assert.InRange(lo[1], -365, -350);
        Assert.False(l);
        // By now the laser has gone, while the ball is still there with its animator on.
        Assert.True(b && b.GetComponent<Animator>().enabled);

        // A new root stands in for the one killed above; a shot is placed under the heart each
        // step, and the final screen stays hidden through 29 steps and shows only after the
        // thirtieth, with the root and the ball gone.
        root = Obj("root", tag: "minigamemolb");
        for (int i = 0; i < 30; i++)
        {
            Assert.False(fs.activeSelf);
            E<ballbullet>(Ui(h.transform.localPosition.x, 500, cv));
            Engine.Step();
        }
        Assert.False(root || b);
        Assert.True(fs.activeSelf);
    }
}
