using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Typed-out two-speaker dialogue: touching the player starts it, E advances one node at a time.
/// </summary>
public class smalldialogue : MonoBehaviour

{
    [SerializeField] public GameObject MEF;
    [SerializeField] public GameObject NXPSD;
    int entered = 0;
    bool startdialogue;
    public NodeT[] Node;
    int currentnode;
    public AudioSource audioSource;
    public AudioClip unspell,mefspell;
    public GameObject ebut;

    /// <summary>
    /// Only latches entered to 1; the dialogue itself starts on the next Update, so re-entering the
    /// trigger never restarts it.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D collider)
{
    if (collider.GetComponent<CH_movement>()) {
        entered = 1;
    };
}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!startdialogue && entered == 1) {
            startdialogue = true;
            loaddialogue();
            return;
        };
        // E during typing cancels the running coroutine before moving on or closing, so two
        // writers never append into the same Text and a hidden panel is not written.
        if (startdialogue && Input.GetKeyDown(KeyCode.E)) {
            // On the last node E hides both panels instead of advancing; currentnode stays put, so
            // Node must hold at least one entry.
            if (currentnode+1 == Node.Length) {
                StopAllCoroutines();
                NXPSD.GetComponentInChildren<Text>().text = " ";
                MEF.GetComponentInChildren<Text>().text = " ";
                NXPSD.active = false;
                MEF.active = false;
                ebut.SetActive(false);
            } else {StopAllCoroutines();
            currentnode++;
            loaddialogue();}
        };
    }

    void loaddialogue()
    {
        // MainHero false shows MEF, true shows NXPSD; the hidden panel's text is blanked so the
        // old line does not reappear later.
        if (!Node[currentnode].MainHero) {
            MEF.active = true;
            NXPSD.active = false;
            StartCoroutine(writingMEF());
            NXPSD.GetComponentInChildren<Text>().text = " ";
        } else {
            NXPSD.active = true;
            MEF.active = false;
            StartCoroutine(writingNXPSD());
            MEF.GetComponentInChildren<Text>().text = " ";

        };
            
    }

    IEnumerator writingNXPSD()
    {   
        // The E prompt stays hidden until every character is written, 0.02 s per character, e.g.
        // 50 characters take about one second.
        ebut.SetActive(false);
        NXPSD.GetComponentInChildren<Text>().text = "";
        string text = Node[currentnode].Text;
        for (int i = 0; i < text.Length; ++i){
            char c = text[i];
            NXPSD.GetComponentInChildren<Text>().text += c.ToString();
            audioSource.PlayOneShot(unspell);
            yield return new WaitForSeconds(0.02f);
            };
        ebut.SetActive(true);
    }

    IEnumerator writingMEF()
    {   
        ebut.SetActive(false);
        MEF.GetComponentInChildren<Text>().text = "";
        string text = Node[currentnode].Text;
        for (int i = 0; i < text.Length; ++i){
            char c = text[i];
            MEF.GetComponentInChildren<Text>().text += c.ToString();
            audioSource.PlayOneShot(mefspell);
            yield return new WaitForSeconds(0.02f);
            };
        ebut.SetActive(true);
    }
}
