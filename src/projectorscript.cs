using UnityEngine;

/// <summary>
/// Once the hero (CH_movement) enters, spawns a drone every 5 seconds forever, 10 units up and right of the
/// projector.
/// </summary>
public class projectorscript : MonoBehaviour
{   
    UnityEngine.Rendering.Universal.Light2D projectorLight;
    bool heroEntered = false;
    bool spawning = false;
    public GameObject drone;
    private Vector3 droneSpawn;
    // Start is called before the first frame update
    void Start()
    {
        projectorLight = gameObject.GetComponent<UnityEngine.Rendering.Universal.Light2D>();
        // The inspector value of drone is always replaced by the resource loaded here.
        drone = Resources.Load<GameObject>("DRONE_REDIS");
        droneSpawn = transform.position;
        droneSpawn.y += 10; 
        droneSpawn.x += 10; 


    }

    // Update is called once per frame
    void Update()
    {
        if (heroEntered)
        {
        instdr();
        }
        
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<CH_movement>()){
            heroEntered = true;
            
        }
    }

    void instdr()
    {
        // spawning ensures only one spawn loop starts, though Update calls this every frame.
        if (!spawning){
        spawning = true;
        Invoke("spawnDrone",5f);
        
        }
        
    }
    void spawnDrone()
    {
        Instantiate(drone, droneSpawn, Quaternion.Euler(0, 0, 0));
        Invoke("spawnDrone",5f);
    }

}
