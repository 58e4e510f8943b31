/*
 * Aircraft that flies along +x at speed every frame and keeps an on-screen marker. It attacks
 * once, when it comes within 5 units of the player on the x axis. Type 1 fires a bullet volley and
 * type 2 drops boxes, each continuing by rescheduling itself with Invoke until its count runs out.
 */
using UnityEngine;

public class vertolet : MonoBehaviour
{
    Transform player;
    Bullet bullet;
    GameObject box;
    AudioSource audioSource;
    public AudioClip shot;
    private Vector3 pointer;
    public GameObject SEE;
    GameObject marker;

    int type = 1;
    bool attackReady = true;


    public int Type{set{type = value;}}


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        bullet = Resources.Load<Bullet>("Bullet");
        box = Resources.Load<GameObject>("BOX");
        audioSource = GetComponent<AudioSource>();  
        marker = Instantiate(SEE, transform.position,Quaternion.Euler(0,0,0));
        // The marker is parented to the aircraft, but Update overwrites its position every frame,
        // clamping it 70 pixels inside the screen edges.
        marker.transform.SetParent(transform);


    }


    public int bullets = 10;
    public int boxes = 4;
    public float speed = 10;
    private Vector3 direction = new Vector3(1, 0, 0);
    // Update is called once per frame
    void Update()
    {
        pointer = Camera.main.WorldToScreenPoint(transform.position);
        pointer.x = Mathf.Clamp(pointer.x, 70, Screen.width - 70);
        pointer.y = Mathf.Clamp(pointer.y, 70, Screen.height - 70);
        pointer = Camera.main.ScreenToWorldPoint(pointer);
        pointer.z = 0;
        marker.transform.position = pointer;





        transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);
        if (Mathf.Abs(transform.position.x - player.transform.position.x) < 5 && attackReady)
        {
            marker.SetActive(false);
            // Other type values launch nothing but still use up the single attack.
            if (type == 1)
            {
                instbullet();
            }
            if (type == 2)
            {
                instbox();
            }
            // attackReady makes the attack trigger once per flight; the volley continues by Invoke.
            attackReady = false;
        }
    }

    void instbullet()
    {
        if (bullets > 0)
        {
            audioSource.PlayOneShot(shot); 
            // Each bullet is tilted 20 degrees clockwise from the aircraft's rotation and sent
            // along its own right axis at speed 35.
            Bullet newbullet = Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, -20) * transform.rotation);
            newbullet.Direction = newbullet.transform.right * 1.0f;
            newbullet.Parent = gameObject;
            newbullet.Speed = 35.0f;
            bullets--;
            // With 10 bullets, the shots come at 0, 0.06 and so on up to 0.54 seconds; the count
            // reaching 0 ends the chain.
            Invoke("instbullet", 0.06f);
        }

    }


    private void instbox()
    {
        if (boxes > 0)
        {

            Instantiate(box, transform.position, Quaternion.Euler(0, 0, 0) * transform.rotation);
            boxes--;
            // With four boxes, drops come at 0, 0.2, 0.4 and 0.6 seconds.
            Invoke("instbox", 0.2f);
        }

    }
}
