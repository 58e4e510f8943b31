/*
 * Flings a debris piece once and removes it after 10 seconds. It copies its parent's layer, then
 * gets an upward impulse of 4, a random sideways impulse from -7 to 7 and a random spin of up to
 * 500 degrees per second.
 */
using System;
using UnityEngine;

public class forDestroyedObjects : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }


    // Start is called before the first frame update
    void Start()
    {
        gameObject.layer = transform.parent.gameObject.layer;
        Destroy(gameObject, 10);
        rigidbody.AddForce(transform.up *4 ,ForceMode2D.Impulse);
        rigidbody.AddForce(transform.right *UnityEngine.Random.Range(-7.0f,7.0f),ForceMode2D.Impulse);
        rigidbody.angularVelocity = UnityEngine.Random.Range(-500f,500f);
    }

    
}
