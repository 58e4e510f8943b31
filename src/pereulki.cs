/*
 * Lets the hero travel through an alley passage. In the trigger zone a prompt appears, and
 * pressing F starts a transition that plays perehodiin, swaps the terrain after 1 second, plays
 * perehodibd 2 seconds later and then disables the animator. An enabled animator marks a
 * transition in progress, so the prompt is not rearmed until it finishes.
 */
using Cinemachine.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pereulki : MonoBehaviour
{
    public GameObject canvas;
    public Animator animator;
    private bool inZone = false;
    public GameObject text2;
    public GameObject call;
    public GameObject terrainin;
    public GameObject terrainout;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        var hero = collider.GetComponent<CH_movement>();
        // While call is active, the hero only sees a wait message and cannot interact.
        if (hero && !call.active && !animator.enabled)
        {
            inZone = true;
            text2.GetComponent<Text>().text = "Нажмите F для взаимодействия";
        } else if (hero && call.active)
        {
            text2.GetComponent<Text>().text = "Подождите";
        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        var hero = collider.GetComponent<CH_movement>();
        if (hero)
        {
            inZone = false;
            text2.GetComponent<Text>().text = "";
        }
    }
    private void Start()
    {
        
    }
    
    
    void Update()
    {
        if (inZone)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                pereh();
            }
        }
    }

    private void pereh()
    {
        // Cleared first so further F presses don't restart the sequence.
        inZone = false;
        animator.enabled = true;
        canvas.SetActive(true);
        animator.Play("perehodiin");
        Invoke("swap",1);
    }
    private void swap()
    {
        Invoke("anim",2);
        terrainin.SetActive(true);
        terrainout.SetActive(false);
    }
    private void anim()
    {
        animator.Play("perehodibd");
        // The animator is disabled again 1 second later, once the closing animation has played,
        // which reopens interaction in the trigger check.
        Invoke("off", 1);
    }
    private void off()
    {
        animator.enabled = false;
    } 
}
