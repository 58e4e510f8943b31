using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls a shield: a Bullet always plays the block clip, and while the shield is hidden it
/// flashes its sprite for 0.25 s before playing the shield animation. Once showshield sets show, a
/// touching hero gets ReceiveDamage and each laser plays a clip and lowers health by one. destr
/// triggers the destroy animation and removes the object 1.5 s later.
/// </summary>
public class shieldibarrury : Unit
{
    public SpriteRenderer spriteRenderer;
    public Animator animator;
    public bool show;
    public int health;
    public AudioSource audioSource;
    public AudioClip block;
    public AudioClip dmg;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        if (bullet)
        {
            // A blocked bullet stops the running flash so a new hit starts it over.
            StopAllCoroutines();
            audioSource.PlayOneShot(block);
            // The flash applies only while hidden; once shown, the sprite stays enabled.
            if (!show) 
            {
            spriteRenderer.enabled = true;
            StartCoroutine(shade());
            }
        }
        CH_movement hero = collider.GetComponent<CH_movement>();
        if (hero && show)
        {
            hero.ReceiveDamage();
        }
        ibarrurylaser laser = collider.GetComponent<ibarrurylaser>();
        if (laser && show)
        {
            audioSource.PlayOneShot(dmg);
            // health only goes down here; this class never reads it.
            health--;
        }
    }
    private IEnumerator shade()
    {
        yield return new WaitForSeconds(0.25f);
        spriteRenderer.enabled = false;
        animator.Play("shield");
    }
    public void showshield() {
        show = true;
        spriteRenderer.enabled = true;
        animator.Play("shield");
    }
    public void destr() {
        animator.SetTrigger("destroyshield");
        Destroy(this.gameObject,1.5f);
    }



    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
