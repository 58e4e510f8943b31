using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss fire projectile: damages the hero on contact and is removed when it meets a bullet, shield
/// or bullet block.
/// </summary>
public class ibarruryfire : Unit
{
    public AudioSource audioSource;
    public AudioClip audioClip;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var cha = collider.GetComponent <CH_movement>();
        var shil = collider.GetComponent <shieldibarrury>();
        var blocl = collider.GetComponent<Bullet_block>();
        var BulletL = collider.GetComponent<Bullet>();
        // The hero check comes first, so the projectile survives hitting him; only the three
        // blockers remove it.
        if (cha)
        {
            cha.ReceiveDamage();
        }
        else
        {
            if (BulletL)
            {
                Destroy(gameObject);
            }
            else
            {
                if (shil)
                {
                    Destroy(gameObject);
                }
                else
                {
                    if (blocl)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }            
    }

    private void Start()
    {
        // The sound plays once on spawn.
        audioSource.PlayOneShot(audioClip);
    }

    private void Update()
    {
           
    }
}
