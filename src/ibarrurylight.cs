/*
 * A static hazard whose trigger damages the hero on each entry and is never destroyed by contact.
 */
using UnityEngine;
using UnityEngine.UI;

public class ibarrurylight : Unit
{
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var hero = collider.GetComponent<CH_movement>();
        if (hero)
        {
            hero.ReceiveDamage();
        }
    }
    private void Start()
    {
        
                
    }

    private void Update()
    {
        
    }

    

    
}
