/*
 * A sword that raises a shield when hit: a Bullet entering its trigger sets the shield's show flag
 * and stops rotation. rotatingsword hides the shield and spins the sword at 180 degrees per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ibarrurysword : MonoBehaviour
{
    private Rigidbody2D rb;
    public GameObject shield;
    private float rotZ;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var bullet = collider.GetComponent<Bullet>();
        if (bullet)
        {
            shield.GetComponent <shieldibarrury>().show = true;
            rb.angularVelocity = 0;
        }
    }
    private void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
    }
    public void rotatingsword()
    {
        shield.GetComponent<shieldibarrury>().show = false;
        // Fetched again so the call works even before Start has run.
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.angularVelocity = 180;
    }

    private void Update()
    {
                    
    }
}
