/*
 * Aims the sprite at the object tagged Player and switches its projector object on only while the
 * player is within distance on the x axis. In the default mode current_angle turns gradually
 * toward the target and the sprite flips vertically when the player is on the left; in directable
 * mode the angle is set straight to the target. The final line of FixedUpdate applies
 * current_angle as the z rotation on every physics step in both modes.
 */
using UnityEngine;


public class SCRIPT_FOR_LASER : MonoBehaviour
{
    public bool isDirectable;
    public bool isLimited;
    public float limitAngle = 90f;

    public GameObject projector;
    public float distance = 20f;
    public GameObject character;
    private SpriteRenderer sprite;
    Vector3 direction;
    float angle = 30f;
    public float angular_speed = 1.2f;
    float current_angle;

    float x;
    float y;
    float x1;
    float y1;
    public SpriteRenderer blink;
    public Sprite red;
    public Sprite blue;
    bool a = false;
    // Start is called before the first frame update
    void Start()
    {   
        
        
        character = GameObject.FindGameObjectWithTag("Player");
        sprite = GetComponent<SpriteRenderer>();
        // Both angles start at -150, so the default mode begins turning from that heading.
        current_angle = -150;
        angle = -150;
    }
    void FixedUpdate()
    {   
        
        x1 = transform.position.x;
        y1 = transform.position.y;
        x = character.transform.position.x;
        y = character.transform.position.y;
        if (!isDirectable){
        if (Mathf.Abs(x-x1) < distance)
        {
            projector.SetActive(true);
            blink.sprite = red;
            if (x < x1)
            {
                sprite.flipY = true;
                // Atan only spans -90..90, so 180 is subtracted for a target on the left: dx = -3,
                // dy = 3 gives atan(-1) = -45, then -225, the same heading as 135 (up-left).
                angle = -180f + Mathf.Atan((y-y1)/(x-x1))/3.1415f * 180f;
                
                }
            else 
            {
                sprite.flipY = false;
                angle = Mathf.Atan((y-y1)/(x-x1))/3.1415f * 180f;
    
                }
             // Turns angular_speed degrees per physics step, e.g. 1.2 × 50 = 60 degrees per second
             // at the default step, the short way; a 1-degree dead zone stops jitter.
             if (Mathf.Abs(Mathf.DeltaAngle(current_angle, angle)) > 1 && !isDirectable) 
            {
                if (Mathf.DeltaAngle(current_angle, angle) > 0)
                {
                    current_angle += angular_speed;
                    
                }
                else
                {
                    current_angle -= angular_speed;
                    
                }
                
            }
            
        }
        else
        {
            projector.SetActive(false);
            blink.sprite = blue;
        }
        }
        else
        {
            if (Mathf.Abs(x-x1) < distance)
        {
            
            projector.SetActive(true);
            direction = transform.right * (x-x1);
            current_angle = Mathf.Atan((y-y1)/(x-x1))/3.1415f * 180; 
            // Atan keeps current_angle within -90..90 here; with isLimited, a target beyond plus
            // or minus limitAngle keeps the old rotation, and current_angle is reset from it so
            // the closing assignment does not move the sprite.
            if (isLimited && current_angle <= limitAngle && current_angle >= -limitAngle)
            {
                sprite.flipX = direction.x < 0;
                transform.rotation = Quaternion.Euler(0,0,current_angle);
                
            }
            else if (!isLimited)
            {
           
                sprite.flipX = direction.x < 0;
                transform.rotation = Quaternion.Euler(0,0,current_angle);  
            }
            else current_angle = transform.rotation.eulerAngles.z;
         }
            else projector.SetActive(false);

        }
        transform.rotation = Quaternion.Euler(0,0,current_angle);
    }
}
