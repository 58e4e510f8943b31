/*
 * Explosion that spawns a smoke prefab on start and, 0.1 seconds later, pushes each rigidbody
 * found in the circle of radius outward.
 */
using UnityEngine;

public class Vzriv_rocket : damage
{
    public float radius;
    public float force;
    GameObject smoke;

    // Start is called before the first frame update
    void Start()
    {
        
    smoke = Resources.Load<GameObject>("дым");
    Instantiate(smoke, transform.position, Quaternion.Euler(0, 0, 0)); 
     Invoke("explode", 0.1f);
    }

    void explode()
    {
        Collider2D[] collider = Physics2D.OverlapCircleAll(transform.position, radius);
        Vector2 pos = new Vector2(transform.position.x,transform.position.y);
        for (int i = 0; i < collider.Length; i++)
        {
            Rigidbody2D rb = collider[i].attachedRigidbody;
            if (rb != null)
            {
                Vector2 direction = rb.position - pos;
                // Normalizing makes the impulse equal force at any distance; a body exactly at the
                // centre gets a zero direction and no push.
                direction.Normalize();
                rb.AddForce(direction * force,ForceMode2D.Impulse);

            }
        }
    }
}
