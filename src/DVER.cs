/*
 * A Unit that destroys its own object the first time a collider with Vzriv_rocket enters its
 * trigger.
 */
using UnityEngine;

public class DVER : Unit
{
    bool destroyed = false;
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        
        if (collider.GetComponent<Vzriv_rocket>() && !destroyed)
        {
            

            Destroy(gameObject);
            destroyed = true;

        }
    }
}
