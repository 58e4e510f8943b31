/*
 * A laser projectile that plays its sound on spawn, moves against its local right axis at speed
 * units per second and removes itself after 5 seconds. Hitting the hero deals damage without
 * stopping the laser; a Bullet, shieldibarrury or Bullet_block destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ibarrurylaser : Unit
{
    public float speed;
    public Transform laser;
    public AudioSource audioSource;
    public AudioClip audioClip;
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
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        audioSource.PlayOneShot(audioClip);
        Destroy(this.gameObject,5);
    }

    private void Update()
    {
        // Translate works in local space, so a rotated laser travels along its own axis.
        transform.Translate(Vector3.right * -speed * Time.deltaTime);
    }
}
