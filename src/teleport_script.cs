/*
 * While a collider tagged 999 is in the trigger, shows a prompt; F plays the blackscr animation
 * and, one second later, moves character to telepirtTarget's position.
 */
using UnityEngine.UI;
using UnityEngine;

public class teleport_script : MonoBehaviour
{   
    int inZone;
    public  GameObject text2;
    public  GameObject character;
    public  GameObject telepirtTarget;
    public Animation blackscr;

public float x;
public float y;
    int ready = 1;
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.tag == "999"){
                inZone = 1;
                text2.GetComponent<Text>().text = "Press F to interact";

            }
        }
        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.tag == "999") {
                inZone = 0;
                text2.GetComponent<Text>().text = "";
            }
        }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if ((inZone == 1) && (Input.GetKeyDown(KeyCode.F)) && (ready == 1)) {
            blackscreen();
            // Clearing ready blocks another F press until teleport has run.
            ready = 0;
            // teleport runs one second after the animation starts, so the screen effect begins
            // before the character moves.
            Invoke("teleport",1f);
            
            
        }
    }

    void blackscreen(){
        blackscr.Play();
    }
    
    void teleport(){
        // Only the position is copied from the target; the character's rotation is left unchanged.
        character.transform.position = telepirtTarget.transform.position;
            ready = 1;
    }

}
