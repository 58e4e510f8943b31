/*
 * Runs this object rightward at speed units per second and jumps when the nearest object tagged
 * 888 is within 2 units horizontally. A jump is an upward impulse with a sound, locked out for 3
 * seconds by the jumped flag. Touching an AMMO trigger plays a clip and calls its destr.
 */
using UnityEngine;
using UnityEngine.UI;

public class ch20settings : MonoBehaviour
{
    private Transform box;private bool jumped;
    private Rigidbody2D rigidbody1;
    private AudioSource audioSource;
    public float speed = 5f;
    public AudioClip jump;
    public AudioClip opa;
    void Start()
    {
        rigidbody1 = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }
    void Update()
    {

        box = FindClosestEnemy().transform;
        if (Mathf.Abs(box.transform.position.x - transform.position.x) < 2)
        {
            Jump();
        }
        // The target is one unit to the right, so MoveTowards advances exactly speed * deltaTime
        // along x each frame.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(1,0), speed*Time.deltaTime);
        }
    /// <summary>
    /// Compares squared distances, which keeps the same order as true distances; closest stays null
    /// when no object carries the tag.
    /// </summary>
    public GameObject FindClosestEnemy()
    {
        GameObject[] ammo;
        ammo = GameObject.FindGameObjectsWithTag("888");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in ammo) {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
    void Jump() {
    if (!jumped) {
    rigidbody1.AddForce(transform.up * 200, ForceMode2D.Impulse);
        jumped = true;
        audioSource.PlayOneShot(jump);
        // allowJump is invoked by name after 3 seconds and clears jumped, so at most one jump
        // starts in any 3 seconds.
        Invoke("allowJump", 3f);
            }
    }

    void allowJump() {
        this.jumped = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        AMMO ammo = collision.GetComponent<AMMO>();
        if (ammo) {
            audioSource.PlayOneShot(opa);
            ammo.destr();
        }
    }
}
