/*
 * A thrown hazard: on spawn it plays sur1, picks a random launch speed between minspeed and
 * maxspeed and spins at 720 degrees per second. It gets impulses leftward along its right axis and
 * slightly upward, and expires after 15 seconds. Hits damage the hero, end on bullets or shields,
 * and freeze on a Bullet_block.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ibarrurysur : Unit
{
    public float minspeed;
    public float maxspeed;
    private float speed;
    public Transform sur;
    bool allow = false;
    public Rigidbody2D rb;
    public AudioSource audioSource;
    public AudioClip sur1;
    public AudioClip sur2;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var hero = collider.GetComponent<CH_movement>();
        var bullet = collider.GetComponent<Bullet>();
        var shield = collider.GetComponent<shieldibarrury>();
        var block = collider.GetComponent<Bullet_block>();
        if (hero)
        {
            hero.ReceiveDamage();
            return;
        }
        if (bullet)
        {
            audioSource.PlayOneShot(sur2);
            Destroy(gameObject);
            return;
        }
        if (shield)
        {   
            
            Destroy(gameObject);
            return;
        }
        if (block)
        {
            audioSource.PlayOneShot(sur2);
            // A static body stops moving and spinning in place; the object stays until the
            // 15-second timer removes it.
            rb.bodyType = RigidbodyType2D.Static;
        }
    }
    private void Start()
    {
        audioSource.PlayOneShot(sur1);
        speed = UnityEngine.Random.Range(minspeed, maxspeed);
        Destroy(this.gameObject, 15f);
        rb.angularVelocity = 720;
        rb.AddForce(transform.right * -speed, ForceMode2D.Impulse);
        rb.AddForce(transform.up * 0.5f, ForceMode2D.Impulse);
    }

    private void Update()
    {
    }

    
}
