/*
 * Missile that either flies along a fixed vector or, when directable, climbs straight up for 1.2
 * seconds and then homes on the object tagged Player. Start takes the spawn rotation as the
 * starting heading, schedules Stage2 and spawns a marker that Update keeps inside the screen
 * edges. A trigger hit on a Bullet_block, an Enemy or any Unit other than Parent spawns the
 * explosion prefab and destroys the rocket, and OnDestroy removes the marker.
 */
using UnityEngine;
using UnityEngine.UI;
public class rocket : MonoBehaviour
{

    public float rocket_speed = 5f;
    public float angle = 30f;
    public float current_angle = 90f;
    int stage = 1;
    public float angular_speed = 1.2f;
    GameObject parent;
    /// <summary>
    /// Parent is the launcher; hits on its Unit are ignored so the rocket does not explode on
    /// leaving it.
    /// </summary>
    public GameObject Parent{get{return parent;}set{parent = value;}}

    public bool isDirectable;
    Vector3 direction2 = new Vector3(0, 1, 0);

    GameObject character;

    GameObject vzriv;

    Vector3 direction1;

    float x;
    float y;
    float x1;
    float y1;
    public float dirX;
    public float dirY;
    public bool directable {set{isDirectable = value;}}
    public float Rocket_speed {set{rocket_speed = value;}}


    private Vector3 pointer;
    public GameObject SEE;
    GameObject marker;


    public Vector3 Direction2{set{direction2 = value;}}
    // Start is called before the first frame update
    void Start()
    {   
        vzriv = Resources.Load<GameObject>("ВЗРЫВ1");
        current_angle = transform.rotation.eulerAngles.z;
        angle = transform.rotation.eulerAngles.z;
        character = GameObject.FindGameObjectWithTag("Player");
        Invoke("Stage2", 1.2f);

        marker = Instantiate(SEE, transform.position,Quaternion.Euler(0,0,0));

    }

    void FixedUpdate()
    {      
        if (isDirectable)
        {
            if (stage == 1)
            {
                direction1 = new Vector3(0, 1, 0);
                transform.position = Vector3.MoveTowards(transform.position, transform.position + direction1, rocket_speed * Time.deltaTime);
            }
            else if (stage == 2)
            {
                x1 = transform.position.x;
                y1 = transform.position.y;
                x = character.transform.position.x;
                y = character.transform.position.y;
                if (x < x1)
                {       
                    // Atan only covers -90..90, so 180 is subtracted when the player is to the
                    // left: dx = -4, dy = 4 gives -45 and then -225, which points up-left.
                    angle = -180f + Mathf.Atan((y - y1) / (x - x1)) / 3.1415f * 180f;

                }
                else
                {
                    angle = Mathf.Atan((y - y1) / (x - x1)) / 3.1415f * 180f;

                }
                // A 2-degree dead zone stops the rocket wobbling around the target angle; the
                // difference is wrapped to -180..180 so the rocket turns the short way.
                if (Mathf.Abs(Mathf.DeltaAngle(current_angle, angle)) > 2f)
                {
                    if (Mathf.DeltaAngle(current_angle, angle) > 0)
                    {
                        current_angle +=  angular_speed;

                    }
                    else
                    {
                        current_angle -= angular_speed;
                    }

                }
                transform.rotation = Quaternion.Euler(0, 0, current_angle);
                // The heading is rebuilt from the applied z angle, so the rocket moves along its
                // nose: 90 degrees gives (0, 1) and 180 gives (-1, 0).
                dirX = Mathf.Cos((transform.rotation.eulerAngles.z) / 180f * Mathf.PI);
                dirY = Mathf.Sin((transform.rotation.eulerAngles.z) / 180f * Mathf.PI);
                direction1 = new Vector3(dirX, dirY, 0);
                // At rocket_speed 5 and the default 0.02-second physics step, the rocket moves 0.1
                // units per step along the unit-length heading.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + direction1, rocket_speed * Time.fixedDeltaTime);
            }
        }
        else if (!isDirectable)
        {
            // MoveTowards caps each step at the length of direction2, so each step covers the
            // smaller of that length and rocket_speed times the step.
            transform.position = Vector3.MoveTowards(transform.position, transform.position + direction2, rocket_speed * Time.fixedDeltaTime);
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        pointer = Camera.main.WorldToScreenPoint(transform.position);
        // An off-screen rocket keeps its marker 70 pixels inside the nearest edge: on a
        // 1920-pixel-wide screen, an x of 2500 becomes 1850.
        pointer.x = Mathf.Clamp(pointer.x, 70, Screen.width - 70);
        pointer.y = Mathf.Clamp(pointer.y, 70, Screen.height - 70);
        pointer = Camera.main.ScreenToWorldPoint(pointer);
        pointer.z = 0;
        marker.transform.position = pointer;

    }

    void Stage2()
    {
        stage = 2;
    }

    void destroyed_rocket(){
        Destroy(marker);
        Instantiate(vzriv, transform.position, Quaternion.Euler(0, 0, 0)); 
        

    }
 
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Unit unit = collider.GetComponent<Unit>();
        Bullet_block block = collider.GetComponent<Bullet_block>();
        Enemy enemy = collider.GetComponent<Enemy>();

        if (block != null)
        {
            destroyed_rocket();
            Destroy(gameObject);
        }
        if (unit != null && unit.gameObject != parent) {destroyed_rocket(); Destroy(gameObject);}
        if (enemy != null) {destroyed_rocket(); Destroy(gameObject);}

    }
    private void OnDestroy()
    {
        Destroy(marker);
    }
}
