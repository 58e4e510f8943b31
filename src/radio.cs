using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
/// <summary>
/// Plays a radio call when a CH_movement collider enters: the phone shows and rings, and after five
/// seconds rad runs the conversation. Each rad call types the next Node into the hero panel NXPSD
/// when MainHero is set, or into the MEF panel otherwise, and schedules itself after that node's
/// time. After the last node the end animation plays, and ext hides both panels and destroys this
/// object.
/// </summary>
public class radio : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip untexting;
    public AudioClip meftexting;
    public AudioClip radiocall;
    public AudioClip conection;
    public GameObject NXPSD;
    public GameObject MEF;
    public GameObject phone;
    public Animator mefanim;
    private bool running;
    public NodeT[] Node;
    private int currentnode;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        CH_movement character = collider.GetComponent<CH_movement>();
        // running keeps the call from starting a second time while it runs.
        if (character & !running)
        {
            phone.active = true;
            running= true;
            audioSource.PlayOneShot(radiocall);
            Invoke("rad", 5f);
        }
    }
    IEnumerator writingNXPSD()
    {
        NXPSD.GetComponentInChildren<Text>().text = "";
 
        foreach (char symbol in Node[currentnode].Text)
        {
            NXPSD.GetComponentInChildren<Text>().text += symbol;
            audioSource.PlayOneShot(untexting);
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator writingMEF()
    {
        MEF.GetComponentInChildren<Text>().text = "";
 
        foreach (char symbol in Node[currentnode].Text)
        {
            MEF.GetComponentInChildren<Text>().text += symbol;
            audioSource.PlayOneShot(meftexting);
            yield return new WaitForSeconds(0.02f);
        }
    }

    void rad()
    {
        // Stop cuts the ring and any typing clicks still playing before the connection clip.
        audioSource.Stop();
        audioSource.PlayOneShot(conection);
        if (running)
        {
            phone.active = false;
            MEF.active = true;
            if (currentnode < Node.Length)
            {
              if (Node[currentnode].MainHero)
                {
                NXPSD.active = true;
                // While the hero speaks, the MEF panel shows an ellipsis instead of its last line.
                MEF.GetComponentInChildren<Text>().text = "...";
                // As in monologue, the coroutine reads Node[currentnode] before its first yield,
                // so currentnode is raised only after it starts.
                StartCoroutine(writingNXPSD());
                currentnode++;
                Invoke("rad", Node[currentnode-1].time);
                }
              else
                {
                // Hides the hero panel so only the MEF speaker shows.
                NXPSD.active = false;
                StartCoroutine(writingMEF());
                currentnode++;
                Invoke("rad", Node[currentnode-1].time);
                } 
        }
        else
        { 
        mefanim.Play("areaend");
        // ext runs one second after the end animation starts.
        Invoke("ext", 1f);
        }
            
        }
    }
    void ext () {
        NXPSD.active = false; 
        MEF.active = false;
        running = false;
        Destroy(this.gameObject, 1f);
    }
}
