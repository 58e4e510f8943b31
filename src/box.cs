/*
 * Breakable crate: counts hits from player or enemy shots, and after hp hits, or at once on a
 * rocket blast, spawns its broken prefab and removes itself.
 */
using UnityEngine;

public class box : Unit
{
    public Sprite[] sprites = new Sprite[2];
    public int hp = 3;

    [SerializeField] private AudioSource Breaking;

    [SerializeField] private AudioClip box_bullet;
    /// <summary>
    /// Keeps two broken crates from spawning when several triggers arrive before Destroy takes
    /// effect.
    /// </summary>
    private bool destroyed = false;

    public GameObject destrBox;
    private int popadanie;
    protected virtual void Start()
    {
    }
    protected virtual void Update()
    {
    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bull = collider.GetComponent<Bullet>();
        enemyBullet enembull = collider.GetComponent<enemyBullet>();
        Vzriv_rocket vzriv = collider.GetComponent<Vzriv_rocket>();
        if (bull || enembull) {
            popadanie++;
            // With hp 3, hit 1 swaps the sprite and plays a sound, hit 2 changes nothing, hit 3
            // breaks it; with hp 1 the sprite never changes.
            if (popadanie >= hp && !destroyed)
            {
                destroyed = true;
                Instantiate(destrBox, transform.position, transform.rotation);
                Destroy(this.gameObject);

            }
            else if (popadanie <= 1)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = sprites[1];
                Breaking.PlayOneShot(box_bullet);
            }
        }
        if (vzriv && !destroyed)
        {
            Instantiate(destrBox, transform.position, transform.rotation);
            destroyed = true;
            Destroy(this.gameObject);

        }
    }

}
