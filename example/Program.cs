// The start: does the host's part that Unity would do. It registers two build scenes, loads the main menu,
// clicks Play, walks the hero right and clicks at the box until it breaks.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// Set by the scene fill methods and read by Main once Step has built that scene; each stays
    /// null until then.
    /// </summary>
    static MAIN_MENU menu;
    static CH_movement hero;
    static box crate;

    static GameObject Obj(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// Fill method for the MainMenu build scene, run by the engine while it builds a scene.
    /// Components added here are not awoken until the fill returns, so the fields set after
    /// AddComponent are in place before any Awake runs.
    /// </summary>
    static void MainMenu()
    {
        Obj("settings defaults").AddComponent<Reset>();
        menu = Obj("menu").AddComponent<MAIN_MENU>();
        menu.mainmenu = Obj("main panel");
        menu.levelsmenu = Obj("levels panel");
    }

    /// <summary>
    /// Fill method for build scene 1. The camera is tagged MainCamera so that Camera.main can find
    /// it later in Main, and the hero is tagged Player.
    /// </summary>
    static void Level1()
    {
        GameObject cam = Obj("camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        GameObject h = Obj("hero");
        h.tag = "Player";
        h.transform.position = new Vector3(-4, 0, 0);
        h.AddComponent<Rigidbody2D>();
        h.AddComponent<BoxCollider2D>();
        var gun = h.AddComponent<Ch_Shooting>();
        gun.prizel = Obj("crosshair").AddComponent<PRIZEL>();
        hero = h.AddComponent<CH_movement>();

        var lv = Obj("level controller").AddComponent<levels>();
        lv.pan = Obj("pause panel");
        lv.sm = Obj("settings panel");
        lv.mm = Obj("pause menu");
        lv.wm = Obj("weapon menu");
        lv.anim = Obj("intro");
        lv.player = h;
        // Only these three start hidden; lv.mm and lv.anim stay active. The engine's Awake pass
        // skips inactive objects until they are shown.
        foreach (GameObject panel in new[] { lv.pan, lv.sm, lv.wm }) panel.SetActive(false);

        GameObject b = Obj("box");
        b.transform.position = new Vector3(4, 0, 0);
        b.AddComponent<SpriteRenderer>();
        b.AddComponent<BoxCollider2D>();
        crate = b.AddComponent<box>();
        crate.sprites = new[] { new Sprite { name = "whole" }, new Sprite { name = "cracked" } };
        // Engine.Prefab flags the wreck object so the frame loop never runs it; it serves only as
        // a template to copy.
        crate.destrBox = Engine.Prefab(Obj("box wreck"));
        // Breaking is a non-public instance field of box, so it is set through reflection.
        // GetField gives null if box has no such field, and SetValue then throws.
        typeof(box).GetField("Breaking", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(crate, b.AddComponent<AudioSource>());
    }

    static void Main()
    {
        // The bullet template is built before any scene exists. The prefab flags from AddResource
        // and the three Engine.Prefab calls keep these objects out of the frame loop. They also
        // keep them out of the teardown that destroys every non-prefab root object on each scene
        // load.
        GameObject bullet = Obj("bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        var shot = bullet.AddComponent<Bullet>();
        shot.iskry = Engine.Prefab(Obj("sparks"));
        shot.sled = Engine.Prefab(Obj("mark"));
        shot.krov = Engine.Prefab(Obj("blood"));
        Engine.AddResource("Bullet", bullet);
        Engine.AddScene("MainMenu", MainMenu);
        // Build indexes follow the order of adding: MainMenu is 0 and "1" is 1.
        Engine.AddScene("1", Level1);

        // LoadScene only marks the scene as pending. It is built at the end of the first step, and
        // the second step runs its Start and Update calls.
        SceneManager.LoadScene("MainMenu");
        Engine.Step(2);
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}: level list shown {menu.levelsmenu.activeSelf}, music volume {PlayerPrefs.GetFloat("MusicVolume")}");
        Console.WriteLine("click Play");
        menu.Play();
        Engine.Step(2);
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}: hero at {hero.transform.position}, box at {crate.transform.position}");

        // Press marks D as held and as pressed this frame. Wait(1) runs Ceiling(1 / 0.02 - 0.0001)
        // = 50 frames. The pressed set is cleared after every frame, so GetKeyDown sees D only in
        // the first of them, while GetKey sees it in all 50.
        Engine.Press(KeyCode.D);
        Engine.Wait(1);
        Engine.Release(KeyCode.D);
        Console.WriteLine($"held D for 1 s: hero at {hero.transform.position}");

        // The pointer is put on the box's screen point, and one step lets the scripts read it
        // before any click.
        Vector3 aim = Camera.main.WorldToScreenPoint(crate.transform.position);
        Engine.Mouse(aim.x, aim.y);
        Engine.Step();
        Console.WriteLine($"mouse on the box: crosshair at {hero.GetComponent<Ch_Shooting>().prizel.transform.position}");
        // The loop runs while crate still counts as true. That truth turns false once the engine
        // destroys the box, even though the field still holds the reference.
        for (int click = 1; crate; click++)
        {
            // Tap holds the button for exactly one frame. The half-second wait (25 frames) gives
            // delayed calls, coroutines and timed destroys time to run before the state is
            // printed.
            Engine.Tap(KeyCode.Mouse0);
            Engine.Wait(0.5f);
            Console.WriteLine(crate
                ? $"click {click} at the box: sprite {crate.GetComponent<SpriteRenderer>().sprite.name}"
                : $"click {click} at the box: it broke and left its wreck");
        }
    }
}
