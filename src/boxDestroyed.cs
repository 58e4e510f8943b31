/*
 * Broken-crate effect: on spawn it may drop an ammo pickup, tosses the first fragment upward with
 * a spin, plays the breaking sound and removes itself after 10 seconds.
 */
using UnityEngine;

public class boxDestroyed : MonoBehaviour
{
    public GameObject part1;
    public GameObject part2;
    public GameObject part3;
    public GameObject part4;
    public GameObject part5;

    private Rigidbody2D rigidbody;
    private AMMO ammo;

    [SerializeField] private AudioSource Breaking;

    [SerializeField] private AudioClip box_destroyed;


    // Start is called before the first frame update
    void Start()
    {
        ammo = Resources.Load<AMMO>("ammo");
        float randomVal = Random.Range(0.0f, 10.0f);
        // Values in [0, 10) below 2 give about a one-in-five chance of dropping ammo.
        if (randomVal < 2)
        {
            Instantiate(ammo, transform.position, Quaternion.Euler(0f, 0f, 0f));
        }
        Destroy(gameObject, 10f);
        rigidbody = part1.GetComponent<Rigidbody2D>();
        rigidbody.AddForce(transform.up * 0.6f, ForceMode2D.Impulse);
        rigidbody.angularVelocity = 400;

        Breaking.PlayOneShot(box_destroyed);
    }
}
