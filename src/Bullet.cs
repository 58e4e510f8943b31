/*
 * Moves a spawned shot along a fixed direction each physics step and picks its sprite from its
 * numeric type. It removes itself after a lifetime, or on hitting a blocker, a unit other than its
 * shooter, or an enemy, and spawns a spark, trace or blood effect there. Start reads Type, tm and
 * Direction on the frame after spawning, so the spawner sets them right after Instantiate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Indexed by type: 1→0, 2 and 5→1, 3→2, 4→3; any other type keeps the prefab's sprite.
    /// </summary>
    public Sprite[] sprites = new Sprite[4];
    private GameObject parent;
    public GameObject iskry;
    public GameObject sled;
    public GameObject krov;

    private int type;
    public float speed;
    Vector3 direction;
    public float time;

    public int Type
    {
        set
        {
            type = value;
        }
    }
    SpriteRenderer sprite;

    public GameObject Parent
    {
        get
        {
            return parent;
        }
        set
        {
            parent = value;
        }
    }
    public float Speed
    {
        set
        {
            speed = value;
        }
    }
    public float tm
    {
        set
        {
            time = value;
        }
    }
    public Vector3 Direction
    {
        set
        {
            direction = value;
        }
    }
    /// <summary>
    /// Writes to the renderer found in Awake; Instantiate runs Awake at once, so the color can be
    /// set straight after spawning.
    /// </summary>
    public Color Color
    {
        set
        {
            sprite.color = value;
        }
    }
    void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
    }
    void Start()
    {
        // Type 3 ignores the time setting and always lives 0.3 s.
        if (type == 3) {
            Destroy(gameObject, 0.3f);

        } else {
            Destroy(gameObject, time);
        }
        spriteChange();
        if (direction.x < 0)
        {
            sprite.flipX = true;
        }
    }

    void FixedUpdate()
    {
        // The step is capped at speed times the physics step, e.g. speed 10 at 0.02 s moves 0.2
        // units per call when direction has length 1 or more.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        Unit unit = collider.GetComponent<Unit>();
        Bullet_block block = collider.GetComponent<Bullet_block>();
        Enemy enemy = collider.GetComponent<Enemy>();

        // The three checks are independent, so a collider carrying several of these components
        // gets each matching effect.
        if (block)
        {
            Instantiate(iskry, transform.position, transform.rotation);
            Instantiate(sled, transform.position, Quaternion.Euler(0f, 0f, 0f));
            Destroy(gameObject);
        }
        if (unit)
        {
            // Skipping the shooter keeps a shot from dying on its own spawner; type 4 passes
            // through units altogether.
            if (unit.gameObject != parent && type != 4)
            {
                Instantiate(iskry, transform.position, transform.rotation);
                Destroy(gameObject);
            }
        }
        if (enemy)
        {
            Instantiate(krov, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    void spriteChange()
    {
        switch (type)
        {
            case 1:
                {
                    sprite.sprite = sprites[0];
                    break;
                }

            case 2:
                {
                    sprite.sprite = sprites[1];
                    break;
                }
            case 3:
                {
                    sprite.sprite = sprites[2];
                    break;
                }
            case 4:
                {
                    sprite.sprite = sprites[3];
                    break;
                }
            case 5:
                {
                    sprite.sprite = sprites[1];
                    break;
                }

        }
    }
}
