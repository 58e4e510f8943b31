/*
 * Swaps this object for its destroyed prefab when a MASHINA enters its trigger, keeping position,
 * rotation and layer.
 */
using UnityEngine;

public class flyingobjects : MonoBehaviour
{
    private Rigidbody2D rigi;
    public GameObject destroyed;
    private bool destr;
    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<MASHINA>() && !destr)
        {
            // Destroy takes effect at frame end, so the flag stops other triggers in the same
            // frame from spawning a second copy.
            destr = true;
            GameObject obj =Instantiate(destroyed, transform.position, transform.rotation);
            obj.layer = gameObject.layer;
            Destroy(gameObject);
        }

    }
}
