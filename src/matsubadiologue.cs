/*
 * Plays a two-speaker dialogue from the Node array, typing each line letter by letter with a sound
 * per letter: into MEF when MainHero is false, into NXPSD when it is true. E either completes the
 * line being typed or, once a line is complete, moves to the next node. After the last node, both
 * panels are cleared and hidden, cor.last() is called on player, and this component disables
 * itself. Node must hold at least one entry, since Start loads index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class matsubadiologue : MonoBehaviour
{
    [SerializeField] public GameObject MEF;
    [SerializeField] public GameObject NXPSD;
    public NodeT[] Node;
    private int currentnode = 0;
    public AudioSource audioSource;
    public AudioClip unspell;
    public AudioClip mefspell;
    public GameObject ebut;
    /// <summary>
    /// True from loaddialogue until the typing coroutine ends or E skips it; Update uses it to
    /// choose between skipping and advancing.
    /// </summary>
    bool typing = true;
    public GameObject player;


    public string nextscene;

    void Start()
    {
        loaddialogue();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // typing is true while a line is still being typed; false means the line is complete
            // and E advances.
            if (typing == false)
            {
                // Example: with three nodes, E on index 2 (2 + 1 == 3) ends the dialogue instead
                // of advancing.
                if (currentnode + 1 == Node.Length)
                {
                    NXPSD.GetComponentInChildren<Text>().text = " ";
                    MEF.GetComponentInChildren<Text>().text = " ";
                    NXPSD.active = false;
                    MEF.active = false;
                    ebut.SetActive(false);
                    player.GetComponent<cor>().last();
                    gameObject.GetComponent<matsubadiologue>().enabled = false;
                }
                else
                {
                    StopAllCoroutines();
                    currentnode++;
                    loaddialogue();
                }
            }
            else
            {
                // The typing coroutine is stopped first, so it cannot append more letters after
                // the full line is written.
                StopAllCoroutines();
                showFullLine();
                typing = false;
                ebut.SetActive(true);
            }
        }
    }
    private void showFullLine()
    {
        if (Node[currentnode].MainHero == false)
        {
            MEF.GetComponentInChildren<Text>().text = "";
            MEF.GetComponentInChildren<Text>().text = Node[currentnode].Text;
        }
        else
        {
            NXPSD.GetComponentInChildren<Text>().text = "";
            NXPSD.GetComponentInChildren<Text>().text = Node[currentnode].Text;
        }
    }
    private void loaddialogue()
    {
        typing = true;
        if (Node[currentnode].MainHero == false)
        {
            MEF.active = true;
            NXPSD.active = false;
            StartCoroutine(writingMEF());
            NXPSD.GetComponentInChildren<Text>().text = " ";
        }
        else
        {
            NXPSD.active = true;
            MEF.active = false;
            StartCoroutine(writingNXPSD());
            MEF.GetComponentInChildren<Text>().text = " ";
        }
    }
    IEnumerator writingNXPSD()
    {
        ebut.SetActive(false);
        NXPSD.GetComponentInChildren<Text>().text = "";
        foreach (char Char in Node[currentnode].Text)
        {
            NXPSD.GetComponentInChildren<Text>().text += Char;
            audioSource.PlayOneShot(unspell);
            // At 0.02 s of scaled time per letter, a 50-letter line takes about one second unless
            // E skips the rest.
            yield return new WaitForSeconds(0.02f);
        }
        ebut.SetActive(true);
        typing = false;
    }
    IEnumerator writingMEF()
    {
        ebut.SetActive(false);
        MEF.GetComponentInChildren<Text>().text = "";
        foreach (char Char in Node[currentnode].Text)
        {
            MEF.GetComponentInChildren<Text>().text += Char;
            audioSource.PlayOneShot(mefspell);
            yield return new WaitForSeconds(0.02f);
        }
        ebut.SetActive(true);
        typing = false;
    }
}
