/*
 * Exercises the car, roadside objects, the runner level and two endless-chunk placers through the
 * simulated engine. Car assembles a MASHINA with limits, sound, particles, wheels and sorting
 * thresholds, and reflection reads its private speed and sets an obstacle's private Pain sound.
 * Chunk builds scale-6 chunks whose Begin and End sit h local units, so 6h world units, either
 * side of the centre; Begins reads each tagged chunk's Begin x sorted. The placer tests move the
 * player and check where chunks begin, which ones were added and which were destroyed.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Host
{
    /// <summary>
    /// Used to reach private instance fields by name, which ties these tests to those field names.
    /// </summary>
    const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// Child of p when given, so x and y are local and scaled by the parent.
    /// </summary>
    static Transform At(float x, float y = 0, GameObject p = null)
    {
        var t = Obj("p", p).transform;
        t.localPosition = new Vector3(x, y);
        return t;
    }

    /// <summary>
    /// The gravel object lets a test see whether the wheel shows it while turning.
    /// </summary>
    static rotate_koleso Wheel(out SpriteRenderer r)
    {
        var k = New<rotate_koleso>("wheel");
        k.kameshki = Obj("gravel");
        r = k.gameObject.AddComponent<SpriteRenderer>();
        return k;
    }

    static MASHINA Car()
    {
        var m = New<MASHINA>("car");
        GameObject g = m.gameObject;
        Box(g);
        m.engine = New<AudioSource>();
        m.brakes_audio = New<AudioSource>();
        m.speed_text = Label().gameObject;
        m.front_koleso = Obj(); m.front_koleso_bok = Obj(); m.brake_light = Obj();
        // The car is kept between y 3 and y -3.
        m.up_limit = At(0, 3); m.down_limit = At(0, -3);
        m.sled1 = New<ParticleSystem>(); m.sled2 = New<ParticleSystem>(); m.ps_smoke = New<ParticleSystem>();
        var o = g.AddComponent<OrInLaChange>();
        o.mashina = g.AddComponent<SpriteRenderer>();
        m.koleso1 = Wheel(out o.kol1); m.koleso2 = Wheel(out o.kol2); m.koleso3 = Wheel(out o.kolzad);
        // Thresholds from y 4 down to y -2.5, at which the car's sorting orders are expected to
        // change.
        o.l1 = At(0, 4); o.l2 = At(0, 1); o.l3 = At(0, -0.5f); o.l4 = At(0, -1); o.l5 = At(0, -2.5f);
        return m;
    }

    /// <summary>
    /// Reads MASHINA's private speed field; throws if the field is renamed or retyped.
    /// </summary>
    static float Speed(MASHINA m) => (float)typeof(MASHINA).GetField("speed", Priv).GetValue(m);

    [Fact]
    public void CarAcceleratesThroughGearsCoastsBrakesAndSteersWithinLimits()
    {
        MASHINA m = Car();
        Transform t = m.transform;
        rotate_koleso k = m.koleso1;
        var o = m.GetComponent<OrInLaChange>();
        // Five frames holding D put the speed between 5 and 20, where the pitch is speed / 10 and
        // the text shows the rounded speed.
        Engine.Press(KeyCode.D);
        Engine.Step(5);
        float s = Speed(m);
        Assert.InRange(s, 5, 20);
        Assert.Equal(s / 10, m.engine.pitch);
        Assert.True(k.kameshki.activeSelf);
        Assert.Equal(System.MathF.Round(s).ToString(), m.speed_text.GetComponent<Text>().text);

        // After a second the speed is between 20 and 40, where the pitch becomes speed / 16.
        Engine.Wait(1);
        float x = t.position.x;
        // Resetting the wheel first lets one frame's turn be measured on its own.
        k.transform.rotation = Quaternion.identity;
        Engine.Step();
        s = Speed(m);
        Assert.InRange(s, 20, 40);
        Assert.Equal(s / 16, m.engine.pitch);
        // Per frame the car moves speed / 3 × 0.02, e.g. 0.2 units at a speed of 30.
        Assert.Equal(s / 3 * 0.02f, t.position.x - x, 4);
        Assert.Equal(s * 60, m.koleso3.speed);
        // Wheel speed is speed × 60, and one frame turns the wheel back by speed × 60 × 0.02
        // degrees from 360.
        Assert.Equal(360 - s * 60 * 0.02f, k.transform.rotation.eulerAngles.z, 2);

        // Holding W for 3 s reaches the upper band, giving the car order -48 and the first wheel
        // -46.
        Engine.Press(KeyCode.W);
        Engine.Wait(3);
        Assert.InRange(t.position.y, 1.5f, 3);
        Assert.Equal(-48, o.mashina.sortingOrder);
        Assert.Equal(-46, o.kol1.sortingOrder);
        Engine.Release(KeyCode.W);
        Engine.Step();
        // Holding S for 5 s reaches the lower band, giving the car -18 and the rear wheel -17.
        Engine.Press(KeyCode.S);
        Engine.Wait(5);
        Assert.InRange(t.position.y, -3, -1.5f);
        Assert.Equal(-18, o.mashina.sortingOrder);
        Assert.Equal(-17, o.kolzad.sortingOrder);

        // Releasing everything lets the car coast, losing 0.012 speed per frame with the brake
        // light off.
        Engine.Release(KeyCode.S);
        Engine.Release(KeyCode.D);
        Engine.Step();
        s = Speed(m);
        Engine.Step();
        Assert.Equal(s - 0.012f, Speed(m), 4);
        Assert.False(m.brake_light.activeSelf);

        // Holding A brakes at 0.612 per frame, turns the brake light on, sets sled emission to 20
        // and stops the wheel.
        Engine.Press(KeyCode.A);
        s = Speed(m);
        Engine.Step();
        Assert.Equal(s - 0.612f, Speed(m), 4);
        Assert.True(m.brake_light.activeSelf);
        Assert.Equal(20, m.sled1.emission.rateOverDistance);
        Assert.Equal(0, k.speed);
        // Above every threshold the car's order is -58.
        t.position = new Vector3(0, 5);
        Engine.Step();
        Assert.Equal(-58, o.mashina.sortingOrder);
    }

    [Fact]
    public void CarBreaksRoadsideObjectOnceIntoDebrisGoneAfterTenSeconds()
    {
        MASHINA car = Car();
        Box(car.gameObject);
        var f = New<flyingobjects>("lamp");
        // Layer 5 is expected to carry over to the debris and its pieces.
        f.gameObject.layer = 5;
        f.transform.position = new Vector3(9, 0);
        Box(f.gameObject);
        var broken = Obj("broken", tag: "br");
        var piece = Obj("piece", broken);
        piece.AddComponent<Rigidbody2D>();
        piece.AddComponent<forDestroyedObjects>();
        f.destroyed = Engine.Prefab(broken);
        // A frame without contact leaves the object whole.
        Engine.Step();
        Assert.True(f);

        // Contact replaces the object with exactly one copy of the debris.
        car.transform.position = f.transform.position;
        Engine.Step();
        GameObject[] b = Tagged("br");
        Assert.Single(b);
        Assert.False(f);
        Assert.Equal(5, b[0].layer);
        GameObject p = b[0].transform.Find("piece").gameObject;
        var rb = p.GetComponent<Rigidbody2D>();
        Assert.Equal(5, p.layer);
        // Each piece is thrown up at 4 with x velocity within ±7 and a non-zero spin within ±500.
        Assert.Equal(4, rb.velocity.y);
        Assert.InRange(rb.velocity.x, -7, 7);
        Assert.NotEqual(0, rb.angularVelocity);
        Assert.InRange(rb.angularVelocity, -500, 500);
        // Pieces are removed at about 10 s, between 9.9 and 10.1.
        Engine.Wait(9.9f);
        Assert.True(p);
        Engine.Wait(0.2f);
        Assert.False(p);
    }

    [Fact]
    public void RunnerJumpsNear888TakesAmmoAndBarrelHurts999OrBreaks()
    {
        // The runner is tagged 999, the tag the barrel hurts; the crate is tagged 888, the tag
        // that triggers a jump.
        var r = New<ch20settings>("runner", tag: "999");
        var rb = r.gameObject.AddComponent<Rigidbody2D>();
        r.gameObject.AddComponent<AudioSource>();
        Box(r.gameObject);
        var crate = Obj("crate", tag: "888");
        crate.transform.position = new Vector3(5, 0);
        Box(crate);
        var ammo = New<AMMO>("ammo");
        ammo.transform.position = new Vector3(2, 0);
        Box(ammo.gameObject);
        var ob = New<Obstacle>("barrel");
        var an = ob.gameObject.AddComponent<Animator>();
        Box(ob.gameObject);
        ob.transform.position = new Vector3(50, 50);
        ob.respawn = At(-10).gameObject;
        var pain = New<AudioSource>();
        // Pain is private, so reflection sets it to a source the test can check is playing.
        typeof(Obstacle).GetField("Pain", Priv).SetValue(ob, pain);

        // In 0.5 s the runner covers 2.5 units, collecting the ammo at x 2 on the way but not
        // jumping yet.
        Engine.Wait(0.5f);
        Assert.Equal(2.5f, r.transform.position.x, 3);
        Assert.False(ammo);
        Assert.Equal(0, rb.velocity.y);
        // The jump comes at 0.7 s, setting vertical velocity to 200.
        Engine.Wait(0.2f);
        Assert.Equal(200, rb.velocity.y);
        rb.velocity = Vector2.zero;

        Engine.Wait(2.8f);
        // A crate put just ahead causes a jump after about 0.2 s, not on the same frame.
        crate.transform.position = r.transform.position + Vector3.right;
        Engine.Step();
        Assert.Equal(0, rb.velocity.y);
        Engine.Wait(0.2f);
        Assert.Equal(200, rb.velocity.y);
        rb.velocity = Vector2.zero;
        // A barrel hitting the runner plays Pain and sends it back to the respawn point at x -10.
        ob.transform.position = r.transform.position;
        Engine.Step();
        Assert.True(pain.isPlaying);
        Assert.InRange(r.transform.position.x, -10, -9.8f);
        // A barrel hitting a crate goes to the destr state, then to third after 0.26 s.
        ob.transform.position = crate.transform.position;
        Engine.Step();
        Assert.Equal((int)BOCHKASTATE.destr, an.GetInteger("State"));
        Engine.Wait(0.26f);
        Assert.Equal((int)BOCHKASTATE.third, an.GetInteger("State"));
    }

    // a chunk at scale 6, Begin and End h local units either side
    static T Chunk<T>(string tag, float h, float x = 0) where T : Component
    {
        GameObject g = Obj(tag, tag: tag);
        g.transform.localScale = new Vector3(6, 6, 1);
        g.transform.position = new Vector3(x, 0);
        // dynamic lets one helper set Begin and End on both loader types.
        dynamic c = g.AddComponent<T>();
        c.Begin = At(-h, 0, g);
        c.End = At(h, 0, g);
        return (T)c;
    }

    /// <summary>
    /// Reads Begin through dynamic on the first MonoBehaviour of each tagged object, so each chunk
    /// must have its loader as that component.
    /// </summary>
    static float[] Begins(string tag) => Tagged(tag)
        .Select(g => (float)((dynamic)g.GetComponent<MonoBehaviour>()).Begin.position.x).OrderBy(x => x).ToArray();

    [Fact]
    public void PlaneLevelPlacesSeededChunksEndToEndKeepingFive()
    {
        var p = New<planePlacer>();
        p.Player = At(0);
        // Half-length 1 at x 94 gives Begin 88 and End 100.
        planeloader first = p.FirstChunk = Chunk<planeloader>("c", 1, 94);
        // Prefab half-lengths 1, 2 and 3 give chunks 12, 24 and 36 units long.
        p.ChunkPrefabs = Enumerable.Range(1, 3).Select(h => Engine.Prefab(Chunk<planeloader>("c", h))).ToArray();
        Random.InitState(9);
        float b = 100;
        // Replays the placer's expected draws: 0–3 picks 12, 4–7 picks 24 and 8–9 picks 36; each
        // new Begin is the previous End, e.g. a first draw of 5 gives 100 then 124.
        float[] want = Enumerable.Range(0, 5).Select(_ => (b += Random.Range(0, 10) switch { < 4 => 12, < 8 => 24, _ => 36 })).ToArray();
        // Reseeding makes the placer draw the same numbers the expectation used.
        Random.InitState(9);
        Engine.Step();
        Assert.Single(Begins("c"));

        // At x 70 one chunk is added starting at the first chunk's End, 100.
        p.Player.position = new Vector3(70, 0);
        Engine.Step();
        Assert.Equal(new[] { 88f, 100 }, Begins("c"));
        // Far ahead, chunks keep being added while only five stay, and the first chunk is
        // destroyed.
        p.Player.position = new Vector3(1000, 0);
        Engine.Step(4);
        Assert.Equal(want.Prepend(100).Take(5), Begins("c"));
        Assert.False(first);
    }

    [Fact]
    public void StreetAddsChunksBothWaysKeepsTwoAndPlacesEndsOnceWhenDed()
    {
        var pl = New<ibarruryplacer>();
        Transform h = pl.Player = At(0);
        // The level is scaled like the chunks, so the 10-unit half-length gives 120-unit chunks.
        pl.lvl = At(0);
        pl.lvl.localScale = new Vector3(6, 6, 1);
        static ibarruryloader C(string t) => Chunk<ibarruryloader>(t, 10);
        pl.FirstChunk = C("c");
        pl.chunkPrefab = Engine.Prefab(C("c"));
        pl.building = Engine.Prefab(C("bld"));
        pl.edge = Engine.Prefab(C("edge"));
        pl.ammo = Engine.Prefab(New<AMMO>("ammo", tag: "am"));

        ibarruryloader first = pl.FirstChunk;
        float[] Ammo() => Tagged("am").Select(a => a.transform.position.x).OrderBy(x => x).ToArray();
        // Moving left adds a chunk ending at the first one's Begin, -60, with ammo at its End, one
        // unit up.
        h.position = new Vector3(-30, 0);
        Engine.Step(2);
        Assert.Equal(new[] { -180f, -60f }, Begins("c"));
        Assert.True(first);
        Transform am = GameObject.FindGameObjectWithTag("am").transform;
        Assert.Equal(new Vector3(-60, 1), am.position);
        Assert.Equal(-180, am.parent.GetComponent<ibarruryloader>().Begin.position.x);

        // Further left only two chunks remain, the first is destroyed, and ammo sits at -180 and
        // -60.
        h.position = new Vector3(-160, 0);
        Engine.Step(2);
        Assert.Equal(new[] { -300f, -180f }, Begins("c"));
        Assert.False(first);
        Assert.Equal(new[] { -180f, -60f }, Ammo());

        // Moving right leaves two chunks at 60 and 180 and no ammo.
        h.position = new Vector3(150, 0);
        Engine.Step(4);
        Assert.Equal(new[] { 60f, 180f }, Begins("c"));
        Assert.Empty(Ammo());

        h.position = new Vector3(90, 0);
        Engine.Step();
        // Setting ded places one building past the right end and one edge before the left end,
        // then disables the placer.
        pl.ded = true;
        Engine.Step(2);
        Assert.Equal(new[] { -60f, 60f }, Begins("c"));
        Assert.Equal(new[] { 180f }, Begins("bld"));
        Assert.Equal(new[] { -180f }, Begins("edge"));
        Assert.False(pl.enabled);
    }
}
