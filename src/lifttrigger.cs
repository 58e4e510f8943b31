/*
 * Opens an animated door when the hero enters and closes it on exit. While the hero stays inside,
 * F shows a dialogue panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class lifttrigger : MonoBehaviour
{
    public Animator animator;
    bool inZone = false;
    public GameObject text2;
    public GameObject pan;

    private void Start()
    {




        // These lookups replace any Inspector values: the prompt text comes from the "annot" tag,
        // and the panel is the child named "dialogue" of the "bigdialogue" object.
        text2 = GameObject.FindGameObjectWithTag("annot");
        pan = GameObject.FindGameObjectWithTag("bigdialogue");
        pan = pan.transform.Find("dialogue").gameObject;

    }
    private void Update()
    {

        if (inZone == true && Input.GetKeyDown(KeyCode.F))
        {
            pan.SetActive(true);
        }

    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<CH_movement>())
        {
            animator.Play("open");
            inZone = true;

            text2.GetComponent<Text>().text = "Нажмите F для взаимодействия";
        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.GetComponent<CH_movement>())
        {
            animator.Play("close");
            inZone = false;
            text2.GetComponent<Text>().text = "";
        }
    }
}
