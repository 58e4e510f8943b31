/*
 * Readable note that works while the player's CH_movement collider is inside the trigger. F opens
 * a paged panel and freezes shooting, movement and the pause menu script. E and Q turn pages, and
 * F again closes the note. Closing plays the exit animation at once and calls ext half a second
 * later, which returns to the first page and restores the panel and the pause menu.
 */
using UnityEngine;
using UnityEngine.UI;
public class Zapiska : MonoBehaviour
{   
    public GameObject text2;
    public GameObject zapiska;
    public Image q;
    public Image e;
    bool inZone;
    public NodeT[] Node;
    int currentnode;
    bool isOpen;
    public AudioSource audioSource;
    public AudioClip next,prev,entexi;
    public Animator animator;
    public GameObject player;
    Ch_Shooting ch_s;
    CH_movement ch_m;
    public GameObject pausemenu;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.GetComponent<CH_movement>()) {
                inZone = true;
                text2.GetComponent<Text>().text = "Нажмите F для взаимодействия"; };
        }
    protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.GetComponent<CH_movement>()) {
                inZone = false;
                zapiska.active = false;
                text2.GetComponent<Text>().text = ""; };
        }
    void Start()
    {   
        ch_s = player.GetComponent<Ch_Shooting>();
        ch_m = player.GetComponent<CH_movement>();
    }

    void changanim(string anim)
    {
        animator.Play(anim);
    }
    // Update is called once per frame
    void Update()
    {   
        // The else-if below stops the press that opens the note from also closing it in the same
        // frame.
        if (inZone && Input.GetKeyDown(KeyCode.F) && !isOpen) {
            ch_s.enabled = false;
            ch_m.enabled = false;
            pausemenu.GetComponent<levels>().enabled = false;
            isOpen = true;
            audioSource.PlayOneShot(entexi);
            changanim("redz");
            zapiska.active = true;
            zapiska.GetComponentInChildren<Text>().text = Node[currentnode].Text;
            

        } else if (inZone && Input.GetKeyDown(KeyCode.F) && isOpen) {
            isOpen = false;
            // Clearing inZone stops paging and reopening until the player leaves the trigger and
            // re-enters it, which sets the flag again.
            inZone = false;
            changanim("extzap");
            audioSource.PlayOneShot(entexi);
            ch_s.enabled = true;
            ch_m.enabled = true;
            text2.GetComponent<Text>().text = "";
            // Deferring ext keeps the panel active for half a second while extzap plays; the pause
            // menu stays disabled until then.
            Invoke("ext",0.5f);
        };
        // Paging is bounded at both ends: with three nodes, E moves 0 to 1 to 2 and then does
        // nothing, and Q stops at 0.
        if (inZone && isOpen && Input.GetKeyDown(KeyCode.E) && currentnode<Node.Length -1) {currentnode++;
          audioSource.PlayOneShot(next);
          changanim("eclick");
          zapiska.GetComponentInChildren<Text>().text = Node[currentnode].Text;
        }
        else if (inZone && isOpen && Input.GetKeyDown(KeyCode.Q) && currentnode>0) {
            currentnode--;
            audioSource.PlayOneShot(prev);
            changanim("qclick");
            zapiska.GetComponentInChildren<Text>().text = Node[currentnode].Text; };
        // Hides Q on the first page and E on the last, showing the other; a single-page note hides
        // only Q.
        if (inZone && currentnode==0) {q.enabled = false;e.enabled = true;}
        else if (inZone && currentnode == Node.Length -1)  {e.enabled = false;q.enabled = true;}
        else {e.enabled = true;q.enabled = true;};
        }
    void ext()
    {   
        currentnode = 0;
        zapiska.active = false;
        zapiska.GetComponent<RectTransform>().localPosition = new Vector3(0f,0f);
        pausemenu.GetComponent<levels>().enabled = true;
    }
}
