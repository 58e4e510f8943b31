/*
 * Plays a linear conversation in which each NodeT line is typed letter by letter, with a sound per
 * letter, into one of two speaker panels chosen by MainHero. The player's shooting and movement
 * components and a canvas stay off meanwhile. E first completes a line still being typed, then
 * advances; after the last line, or on Escape, the dialogue object deactivates and the player and
 * canvas come back. lineDone links the coroutines and Update: loaddialogue clears it and the
 * coroutine sets it once the last letter is out.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class NodeT
{
    [TextArea]
    public string Text;
    public bool MainHero;
    public float time;
}
public class DIALOG : MonoBehaviour
{
    public NodeT[] Node;
    int currentnode = 0;

    public string scn;
    [SerializeField]

    public GameObject MEF;
    [SerializeField]

    public GameObject NXPSD;

    public AudioSource audioSource;

    public AudioClip anotherclip;
    public AudioClip nxpsdclip;

    public GameObject player;

    public GameObject canvas;

    private Ch_Shooting ch_s;

    private CH_movement ch_m;


    // Start is called before the first frame update
    void Start()
    {
        if(canvas != null) {
            canvas.SetActive(false);
        }

        // When a player is assigned, it must carry both Ch_Shooting and CH_movement, since both
        // are switched directly.
        if(player != null) {
            ch_s = player.GetComponent<Ch_Shooting>();
            ch_m = player.GetComponent<CH_movement>();
            ch_s.enabled = false;
            ch_m.enabled = false;
        }

        loaddialogue();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            gameObject.SetActive(false);

            if(player != null) {
                ch_s.enabled = true;
                ch_m.enabled = true;
            }

            if(canvas != null) {
                canvas.SetActive(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // lineDone is false only while a line is being typed.
            if(lineDone == false) {
                // Stops the typing coroutine so it cannot keep appending letters after the full
                // text is set.
                StopAllCoroutines();
                showFullLine();
                lineDone = true;
            }
            else {
                StopAllCoroutines();
                currentnode++;
                // E.g. with three nodes, the press after the third line makes currentnode 3 and
                // closes the dialogue.
                if (currentnode == Node.Length)
                {
                    gameObject.SetActive(false);
                    if(player != null) {
                        ch_s.enabled = true;
                        ch_m.enabled = true;
                    }
                    if(canvas != null) {
                        canvas.SetActive(true);
                    }
                }
                else
                {
                    loaddialogue();
                }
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
    void loaddialogue()
    {
        lineDone = false;
        if (Node[currentnode].MainHero == false)
        {
            StartCoroutine(writingMEF());
            // Blanks the other speaker's panel so only the current speaker's line is shown.
            NXPSD.GetComponent<Text>().text = " ";
        }
        else
        {
            StartCoroutine(writingNXPSD());
            MEF.GetComponent<Text>().text = " ";
        }
    }
    bool lineDone = true;
    private System.Collections.IEnumerator writingNXPSD()
    {
        NXPSD.GetComponentInChildren<Text>().text = "";
        foreach (char c in Node[currentnode].Text)
        {
            NXPSD.GetComponentInChildren<Text>().text += c.ToString();
            audioSource.PlayOneShot(nxpsdclip);
            // At 0.05 s per letter, a 40-letter line takes about two seconds.
            yield return new WaitForSeconds(0.05f);
        }
        lineDone = true;
    }
    private System.Collections.IEnumerator writingMEF()
    {
        MEF.GetComponentInChildren<Text>().text = "";
        foreach (char c in Node[currentnode].Text)
        {
            MEF.GetComponentInChildren<Text>().text += c.ToString();
            audioSource.PlayOneShot(anotherclip);
            yield return new WaitForSeconds(0.05f);
        }
        lineDone = true;
    }

}
