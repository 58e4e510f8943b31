using UnityEngine;

/// <summary>
/// Entering with the hero (CH_movement) shows the outside and the rain object when type_exit is set and hides
/// both otherwise.
/// </summary>
public class TRIGGER : MonoBehaviour
{
    public bool type_exit;
    public GameObject house_outer;

    public GameObject dojd;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        CH_movement hero = collision.GetComponent<CH_movement>();

        if (hero && type_exit)
        {
            house_outer.SetActive(true);
            dojd.SetActive(true);
        }
        if (hero && !type_exit)
        {
            house_outer.SetActive(false);
            dojd.SetActive(false) ;
        }

    }

}
