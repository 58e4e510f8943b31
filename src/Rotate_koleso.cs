using UnityEngine;

/// <summary>
/// Wheel spun by speed in degrees per second, clockwise for positive speed, with a gravel effect
/// that can be switched.
/// </summary>
public class rotate_koleso : MonoBehaviour
{
    public float speed;
    public GameObject kameshki;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * -speed * Time.deltaTime);
    }

    public void offKameshki()
    {
        kameshki.SetActive(false);
    }

    public void onKameshki()
    {
        kameshki.SetActive(true);
    }
}
