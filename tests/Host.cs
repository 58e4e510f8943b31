using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for the tests: a fresh engine for each test, and objects built as a scene
/// would build them.
/// </summary>
public abstract class Host
{
    protected Host() => Engine.Reset();

    protected static GameObject Obj(string name = "obj", GameObject parent = null, string tag = null)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    protected static T New<T>(string name = "obj", GameObject parent = null, string tag = null) where T : Component =>
        Obj(name, parent, tag).AddComponent<T>();

    /// <summary>An object that starts hidden, as panels do.</summary>
    protected static GameObject Off(string name = "obj", GameObject parent = null)
    {
        GameObject g = Obj(name, parent);
        g.SetActive(false);
        return g;
    }

    /// <summary>The live objects with the tag.</summary>
    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>A text element, as UI panels and prompts hold.</summary>
    protected static Text Label(string name = "text", GameObject parent = null, string tag = null) => New<Text>(name, parent, tag);

    /// <summary>A box collider; a trigger unless said otherwise.</summary>
    protected static BoxCollider2D Box(GameObject g, float size = 1, bool trigger = true)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(size, size);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>The hero: a body with a collider, CH_movement and Ch_Shooting.</summary>
    protected static CH_movement Hero(float x = 0, float y = 0)
    {
        GameObject g = Obj("hero", tag: "Player");
        g.transform.position = new Vector3(x, y, 0);
        g.AddComponent<Rigidbody2D>();
        Box(g, 1, false);
        g.AddComponent<Ch_Shooting>();
        return g.AddComponent<CH_movement>();
    }
}
