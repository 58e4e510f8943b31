/*
 * Checks the combat scripts by placing them in a scene, firing bullets or stepping frames, then
 * asserting on sprites, tags, velocities and angles. Bullets come from one template that Fire
 * clones and sends along +x toward whatever sits at the target point, and turrets are built the
 * same way each time, so a test only sets what it is about. Objects the scripts spawn are
 * registered as resources or prefabs under fixed names and tags, and the asserts count them by
 * tag, so those tags and names matter. Private script fields are written by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CombatTests : Host
{
    /// <summary>
    /// A misspelt field name makes GetField return null, and the call then throws.
    /// </summary>
    static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);
    static GameObject Pre(string name, string tag = "Untagged") => Engine.Prefab(Obj(name, tag: tag));
    static GameObject Res(string name, string tag = "Untagged") { GameObject g = Obj(name, tag: tag); Engine.AddResource(name, g); return g; }
    static float Z(Component c) => c.transform.rotation.eulerAngles.z;
    /// <summary>
    /// A new component named after its type at (x, y); a size of 0 or less leaves it with no box.
    /// </summary>
    static T At<T>(float x, float y, float size = 1) where T : Component
    {
        T c = New<T>(typeof(T).Name);
        c.transform.position = new Vector3(x, y, 0);
        if (size > 0) Box(c.gameObject, size);
        return c;
    }
    /// <summary>
    /// Main camera at z -10, for the scripts that use Camera.main.
    /// </summary>
    static void Cam() => Obj("cam", tag: "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    /// <summary>
    /// Passes when the vectors are within 0.001 of each other and prints both on failure.
    /// </summary>
    static void Near(Vector2 e, Vector2 a) => Assert.True((e - a).magnitude < 1e-3f, $"{e} {a}");

    /// <summary>
    /// A bullet template tagged B with a 0.2 box and prefabs for iskry, sled and krov, registered
    /// as the Bullet resource and returned for Fire to clone.
    /// </summary>
    static Bullet BulletPre()
    {
        GameObject g = Obj("Bullet", tag: "B");
        g.AddComponent<SpriteRenderer>();
        Box(g, 0.2f);
        Bullet b = g.AddComponent<Bullet>();
        (b.iskry, b.sled, b.krov, b.time) = (Pre("iskry"), Pre("sled"), Pre("krov"), 5);
        Engine.AddResource("Bullet", g);
        return b;
    }

    // Fired as Ch_Shooting fires it, from 1 unit left of (x, y) toward +x.
    static void Fire(Bullet pre, float x, float y)
    {
        Bullet b = Object.Instantiate(pre, new Vector3(x - 1, y, 0), Quaternion.identity);
        (b.Type, b.Direction, b.Speed, b.tm) = (1, Vector3.right, 20, 2);
        // Two steps are given for the bullet to reach whatever sits at (x, y) and hit it.
        Engine.Step(2);
    }

    /// <summary>
    /// A turret at the origin with no collider, a sprite renderer, a hidden projector, a blink
    /// renderer and a red sprite.
    /// </summary>
    static SCRIPT_FOR_LASER Laser()
    {
        var l = At<SCRIPT_FOR_LASER>(0, 0, 0);
        l.gameObject.AddComponent<SpriteRenderer>();
        (l.projector, l.blink, l.red) = (Obj("proj"), New<SpriteRenderer>(), new Sprite());
        l.projector.SetActive(false);
        return l;
    }

    [Fact]
    public void SceneryBreaksSwitchesAndDarkensOnHits()
    {
        Bullet pre = BulletPre();
        Res("ammo", "ammo").AddComponent<AMMO>();
        Res("SDP", "SDP");
        Res("дым");
        // The wreck prefab, tagged W, has one child part with a rigidbody; breaking a crate clones
        // it.
        GameObject w = Obj("wreck", tag: "W"), part = Obj("part1", w);
        part.AddComponent<Rigidbody2D>();
        var bd = w.AddComponent<boxDestroyed>();
        bd.part1 = part;
        Set(bd, "Breaking", w.AddComponent<AudioSource>());
        Engine.Prefab(w);
        box Crate(float y)
        {
            var b = At<box>(0, y);
            b.gameObject.AddComponent<SpriteRenderer>();
            (b.sprites, b.destrBox) = (new[] { new Sprite(), new Sprite() }, w);
            Set(b, "Breaking", b.gameObject.AddComponent<AudioSource>());
            return b;
        }
        box c = Crate(0);
        Fire(pre, 0, 0);
        // The first hit only swaps in the crate's second sprite.
        Assert.Same(c.sprites[1], c.GetComponent<SpriteRenderer>().sprite);
        At<enemyBullet>(0, 0, 0.2f);
        Engine.Step();
        // An enemyBullet on the crate leaves it whole.
        Assert.True(c);
        // Seeding Random fixes any random choice the break makes, so the single ammo drop checked
        // below repeats from run to run.
        Random.InitState(14);
        Fire(pre, 0, 0);
        Assert.False(c);
        GameObject wreck = GameObject.FindGameObjectWithTag("W");
        var rb = wreck.transform.Find("part1").GetComponent<Rigidbody2D>();
        // The wreck's part is thrown with velocity (0, 0.6) and a spin of 400.
        Assert.Equal((0f, 0.6f, 400f), (rb.velocity.x, rb.velocity.y, rb.angularVelocity));
        Assert.Single(Tagged("ammo"));

        box c2 = Crate(3);
        var door = At<DVER>(0, 3);
        Random.InitState(0);
        At<Vzriv_rocket>(0, 3);
        Engine.Step(2);
        // The blast at (0, 3) takes both the fresh crate and the door within two steps, adding one
        // wreck and, with seed 0, no ammo.
        Assert.False(c2 || door);
        Assert.Equal(2, Tagged("W").Length);
        Assert.Single(Tagged("ammo"));
        Engine.Wait(10);
        // Wrecks are gone ten seconds later.
        Assert.False(wreck);

        var m = At<magnitola_script>(0, 6);
        var anim = m.gameObject.AddComponent<Animator>();
        m.music = m.gameObject.AddComponent<AudioSource>();
        Fire(pre, 0, 6);
        Assert.True(anim.GetInteger("magn_state") == 1 && m.music.isPlaying);
        anim.SetInteger("magn_state", 0);
        m.music.Stop();
        Fire(pre, 0, 6);
        // The radio starts only once: after its state and music are reset, a second hit leaves
        // them off.
        Assert.False(anim.GetInteger("magn_state") == 1 || m.music.isPlaying);

        var k = At<komnata_script>(0, 9);
        var room = k.gameObject.AddComponent<SpriteRenderer>();
        (k.svet, k.temnota, k.dom, k.sprite2) = (New<SpriteRenderer>(), New<SpriteRenderer>(), New<SpriteRenderer>(), new Sprite());
        k.temnota.enabled = k.dom.enabled = false;
        Fire(pre, 0, 9);
        // A hit on the room turns its light off, its darkness and house on, and its sprite to
        // sprite2.
        Assert.True(!k.svet.enabled && k.temnota.enabled && k.dom.enabled);
        Assert.Same(k.sprite2, room.sprite);

        Obj("p", tag: "Player").transform.position = new Vector3(100, 0, 0);
        var r = At<radar>(0, 12);
        SCRIPT_FOR_LASER l = Laser();
        (r.camera1, r.projector, r.blink, r.gray) = (l.gameObject, l.projector, l.blink, new Sprite());
        Fire(pre, 0, 12);
        // Hitting the radar switches off the laser it names, destroys the projector, greys the
        // blink sprite and spawns one SDP.
        Assert.False(l.enabled || r.projector);
        Assert.Same(r.gray, l.blink.sprite);
        Assert.Single(Tagged("SDP"));
    }

    [Fact]
    public void RocketsFlyHomeAndExplodeIntoAPush()
    {
        Cam();
        Obj("p", tag: "Player").transform.position = new Vector3(-10, -4, 0);
        Res("дым", "smoke");
        // The explosion resource has radius 2 and force 3.
        var boom = Res("ВЗРЫВ1", "boom").AddComponent<Vzriv_rocket>();
        (boom.radius, boom.force) = (2, 3);
        Box(boom.gameObject, 1);
        GameObject see = Pre("see", "see");
        rocket Rocket(float x, float y)
        {
            var r = At<rocket>(x, y, 0.5f);
            (r.SEE, r.rocket_speed) = (see, 5);
            return r;
        }
        // Units at x 0, 3 and 7 on y 0, the last two with rigidbodies, and a bullet block and an
        // enemy at x 3 on the rows above.
        var launcher = At<Unit>(0, 0);
        var target = At<Unit>(3, 0).gameObject.AddComponent<Rigidbody2D>();
        var far = At<Unit>(7, 0).gameObject.AddComponent<Rigidbody2D>();
        At<Bullet_block>(3, 5);
        At<Enemy>(3, 10);
        var rs = new[] { Rocket(0, 0), Rocket(0, 5), Rocket(0, 10) };
        rs[0].Parent = launcher.gameObject;
        foreach (rocket r in rs) r.Direction2 = Vector3.right;
        var home = Rocket(-20, 0);
        home.directable = true;
        Engine.Step(10);
        // x 1 after 10 steps is 0.1 a step for a rocket_speed of 5.
        Assert.Equal(1f, rs[0].transform.position.x, 3);
        // Each of the four rockets carries a see marker.
        Assert.Equal(4, Tagged("see").Length);

        Engine.Step(15);
        // By 25 steps each row's rocket has exploded past x 2 and left smoke, and only the homing
        // rocket's marker remains.
        Assert.False(rs[0] || rs[1] || rs[2]);
        Assert.Single(Tagged("see"));
        GameObject[] booms = Tagged("boom");
        foreach (float y in new[] { 0f, 5, 10 }) Assert.Contains(booms, b => b.transform.position.y == y && b.transform.position.x > 2);
        Assert.NotEmpty(Tagged("smoke"));
        Assert.Equal(Vector2.zero, target.velocity);
        Engine.Step(5);
        Vector2 away = target.position - (Vector2)booms.First(b => b.transform.position.y == 0).transform.position;
        away.Normalize();
        // The push comes within five more steps: the unit at x 3 gets velocity of force 3 pointing
        // away from the blast, while the unit at 7 lies beyond radius 2 and stays still.
        Near(away * 3, target.velocity);
        Assert.Equal(Vector2.zero, far.velocity);

        Engine.Wait(0.6f);
        // The homing rocket first climbs straight to (-20, 6).
        Near(new Vector2(-20, 6), home.transform.position);
        Engine.Step(2);
        // It then turns 1.2 degrees a step, clockwise from 360; the 14.4 checked below is 12 such
        // turns.
        Assert.Equal(360 - 1.2f, Z(home), 2);
        Vector3 p = home.transform.position;
        Engine.Step();
        float a = Z(home) * Mathf.Deg2Rad;
        // One step's displacement times 10 equals the unit vector of its heading, so it flies 0.1
        // a step the way it faces.
        Vector3 d = (home.transform.position - p) * 10;
        Near(new Vector2(Mathf.Cos(a), Mathf.Sin(a)), d);
        Engine.Step(10);
        Assert.Equal(360 - 14.4f, Z(home), 2);
        var up = Rocket(-5, -20);
        (up.directable, up.transform.rotation) = (true, Quaternion.Euler(0, 0, 90));
        Engine.Step(62);
        // After 62 steps the rocket that starts at 90 degrees stands one 1.2-degree turn past its
        // start.
        Assert.Equal(91.2f, Z(up), 2);
    }

    [Fact]
    public void LaserTurretTurnsTowardThePlayerWithinItsLimit()
    {
        GameObject p = Obj("p", tag: "Player");
        p.transform.position = new Vector3(30, 0, 0);
        SCRIPT_FOR_LASER t = Laser(), d = Laser();
        (d.isDirectable, d.isLimited, d.limitAngle) = (true, true, 60);
        Engine.Step(3);
        Assert.Equal(210f, Z(t), 2);
        // With the player 30 away the turret rests at 210 degrees and keeps its projector off.
        Assert.False(t.projector.activeSelf);

        p.transform.position = new Vector3(-5, 0, 0);
        Engine.Step();
        Assert.Equal(210f - 1.2f, Z(t), 2);
        // With the player at (-5, 0) it lights the projector, flips its sprite, shows red and
        // turns 1.2 degrees a step: 13.2 after 11 steps.
        Assert.True(t.projector.activeSelf && t.GetComponent<SpriteRenderer>().flipY);
        Assert.Same(t.red, t.blink.sprite);
        Engine.Step(10);
        Assert.Equal(210f - 13.2f, Z(t), 2);

        p.transform.position = new Vector3(2, 2, 0);
        Engine.Step();
        // The directable turret points straight at (2, 2), 45 degrees, and holds there when (1, 5)
        // would need about 79, past its limit of 60.
        Assert.Equal(45f, Z(d), 2);
        p.transform.position = new Vector3(1, 5, 0);
        Engine.Step();
        Assert.Equal(45f, Z(d), 2);
        Set(t, "current_angle", 90f);
        p.transform.position = new Vector3(-1, 2, 0);
        Engine.Step();
        // From a forced current_angle of 90, a player at about 117 degrees turns t by one
        // 1.2-degree step.
        Assert.Equal(91.2f, Z(t), 2);
    }

    [Fact]
    public void HelicopterFliesAndAttacksOnceNearThePlayer()
    {
        Cam();
        Obj("p", tag: "Player");
        BulletPre();
        Res("BOX", "box");
        GameObject see = Pre("see");
        vertolet Heli(float y, int type)
        {
            var h = At<vertolet>(-20.1f, y, 0);
            h.gameObject.AddComponent<AudioSource>();
            (h.SEE, h.Type) = (see, type);
            return h;
        }
        vertolet h1 = Heli(8, 1), h2 = Heli(-8, 2);
        (h1.bullets, h2.boxes) = (3, 2);
        Engine.Step();
        // 0.2 units a step to the right.
        Assert.Equal(-19.9f, h1.transform.position.x, 3);
        Vector3 s1 = Camera.main.WorldToScreenPoint(h1.transform.Find("see").position);
        Vector3 s2 = Camera.main.WorldToScreenPoint(h2.transform.Find("see").position);
        // The see markers sit at screen heights 1010 and 70, and near the left edge, between x 70
        // and 100.
        Near(new Vector2(1010, 70), new Vector2(s1.y, s2.y));
        Assert.InRange(s1.x, 70, 100);

        Engine.Step(74);
        Assert.Equal((3, 2), (h1.bullets, h2.boxes));
        Engine.Step();
        // The first attack comes on step 75: one bullet from h1 and one box from h2.
        Assert.Equal((2, 1), (h1.bullets, h2.boxes));
        Bullet b = GameObject.FindGameObjectWithTag("B").GetComponent<Bullet>();
        // Bullets are parented to h1 and fly at speed 35.
        Assert.True(b.Parent == h1.gameObject && b.speed == 35);
        Engine.Step(2);
        Assert.Equal(2, h1.bullets);
        Engine.Step();
        Assert.Equal(1, h1.bullets);
        Engine.Step(3);
        // Then one bullet every three steps until none are left, three in all.
        Assert.Equal(0, h1.bullets);
        Assert.Equal(3, Tagged("B").Length);
        Engine.Step(3);
        Assert.Single(Tagged("box"));
        Engine.Step();
        Assert.Equal(2, Tagged("box").Length);
        h1.bullets = 3;
        Engine.Step(10);
        // Refilling the bullets after the attack fires nothing more: each helicopter attacks only
        // once.
        Assert.Equal(3, h1.bullets);
    }
}
