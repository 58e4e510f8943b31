/*
 * A fire hazard that plays its sound once on spawn and reacts to triggers: the hero takes damage
 * and the fire stays, while a Bullet, shieldibarrury or Bullet_block removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ibarruryfire : Unit
{
    public AudioSource audioSource;
    public AudioClip audioClip;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var hero = collider.GetComponent <CH_movement>();
        var shield = collider.GetComponent <shieldibarrury>();
        var block = collider.GetComponent<Bullet_block>();
        var bullet = collider.GetComponent<Bullet>();
        // The hero is checked first, so a collider carrying both hero and blocking components only
        // causes damage.
        if (hero)
        {
            hero.ReceiveDamage();
        }
        else
        {
            if (bullet)
            {
                Destroy(gameObject);
            }
            else
            {
                if (shield)
                {
                    Destroy(gameObject);
                }
                else
                {
                    if (block)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }            
    }

    private void Start()
    {
        audioSource.PlayOneShot(audioClip);
    }

    private void Update()
    {
           
    }
}
