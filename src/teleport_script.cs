using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Pressing F inside the zone plays the fade and moves the character one second later.
/// </summary>
public class teleport_script : MonoBehaviour
{   
    int z;
    public  GameObject text2;
    public  GameObject character;
    public  GameObject telepirtTarget;
    public Animation blackscr;

public float x;
public float y;
    int a = 1;
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            // Only a collider tagged 999 counts as the player here.
            if (collider.tag == "999"){
                z = 1;
                text2.GetComponent<Text>().text = "Press F to interact";

            }
        }
        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.tag == "999") {
                z = 0;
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
        
        if ((z == 1) && (Input.GetKeyDown(KeyCode.F)) && (a == 1)) {
            blackscreen();
            // a blocks another F press until teleport has run.
            a = 0;
            Invoke("teleport",1f);
            
            
        }
    }

    void blackscreen(){
        blackscr.Play();
    }
    
    void teleport(){
        character.transform.position = telepirtTarget.transform.position;
            a = 1;
    }

}
