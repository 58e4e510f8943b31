using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When a CH_movement collider enters, shows the NXPSD panel and types each Node text letter by
/// letter with a click, then moves on after that node's time. After the last node the panel is
/// hidden and this object destroyed.
/// </summary>
public class monologue : MonoBehaviour 
{
[SerializeField]
public GameObject NXPSD;
public NodeT[] Node;
private int currentnode;
private bool running;
public AudioSource audioSource;
public AudioClip audioClip;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        CH_movement character = collider.GetComponent<CH_movement>();
        // running keeps a second entry from restarting the dialogue while it runs.
        if (character & !running)
        {
        running = true;
        texting();
        }
    }

    void texting() {
        if (running)
        {
            NXPSD.active = true;
            if (currentnode < Node.Length)
            {
            Debug.Log(currentnode);
            // The coroutine runs up to its first yield inside StartCoroutine and reads
            // Node[currentnode].Text there, so the increment has to come after this call.
            StartCoroutine(writingNXPSD());
            currentnode++;
            // Node[currentnode - 1] is the node just started, so its time sets how long it stays
            // before texting runs again.
            Invoke("texting", Node[currentnode-1].time);
        }
        else
        { 
        NXPSD.active = false;
        running = false;
        Destroy(this.gameObject);
        }
            
        }
    }

    IEnumerator writingNXPSD()
    {
        NXPSD.GetComponentInChildren<Text>().text = "";
 
        foreach (char symbol in Node[currentnode].Text)
        {
            NXPSD.GetComponentInChildren<Text>().text += symbol;
            audioSource.PlayOneShot(audioClip);
            yield return new WaitForSeconds(0.02f);
        }
    }

}
