/*
 * Runs a branching conversation: each NodeText node types out its question and offers up to three
 * answer buttons, and each answer names the next node. Answers can set or clear the photo and key
 * flags, which decide which answers node 12 offers, or end the conversation by loading the scene
 * named in scn. A button press stops the typing, applies the answer through forbut, and loadtext
 * redraws the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class NodeText
{
    public string QuestText;
    public ChildVariantText[] Variant;
}

[System.Serializable]
public class ChildVariantText
{
    public string VariantText;
    public int NodeNext;
    public bool IsEnd;
    public bool isPhoto;
    public bool isKey;
    public bool isP;
    public bool isK;
}
public class Dialoge : MonoBehaviour
{
    public NodeText[] Node;

    public int CurrentNode = 0;
    public Text maintext;

    public Text but1text;
    public Text but2text;
    public Text but3text;

    public Button but1;
    public Button but2;
    public Button but3;
    public GameObject scrollarea;

    /// <summary>
    /// Set and cleared by answers; read only when node 12 is shown.
    /// </summary>
    public bool photo;

    public bool key;

    /// <summary>
    /// Local y the scroll area is moved back to for each new node.
    /// </summary>
    public float y;

    public AudioSource audioSource;
    public AudioClip but;
    public AudioClip let;


    public string scn;

    void Start()
    {

        loadtext(CurrentNode);
        but1.onClick.AddListener(button1);
        but2.onClick.AddListener(button2);
        but3.onClick.AddListener(button3);
    }
    void button1()
    {
        audioSource.PlayOneShot(but);
        StopAllCoroutines();
        forbut(0);
    }
    void button2()
    {
        audioSource.PlayOneShot(but);
        StopAllCoroutines();
        forbut(1);
    }
    void button3()
    {
        audioSource.PlayOneShot(but);
        StopAllCoroutines();
        forbut(2);
    }
    /// <summary>
    /// numbut is the button index 0 to 2 and must be within the current node's Variant array.
    /// </summary>
    void forbut(int numbut)
    {
        if (Node[CurrentNode].Variant[numbut].IsEnd)
        {
            // LoadScene takes effect after the current frame, so the flag updates and node change
            // below still run.
            SceneManager.LoadScene($"{scn}");
        }

        if (Node[CurrentNode].Variant[numbut].isPhoto)
        {
            photo = true;
        }
        if (Node[CurrentNode].Variant[numbut].isKey)
        {
            key = true;
        }
        // Clearing checks follow setting ones, so an answer marked both isPhoto and isP leaves
        // photo false.
        if (Node[CurrentNode].Variant[numbut].isP)
        {
            photo = false;

        }
        if (Node[CurrentNode].Variant[numbut].isK)
        {
            key = false;
        }
        CurrentNode = Node[CurrentNode].Variant[numbut].NodeNext;

        loadtext(CurrentNode);
    }

    /// <summary>
    /// The parameter shadows the field of the same name; callers pass the field, so the typing
    /// coroutine, which reads the field, shows the same node.
    /// </summary>
    void loadtext(int CurrentNode)
    {
        but2text.text = "";

        scrollarea.GetComponent<RectTransform>().localPosition = new Vector3(0, y, 0);

        StartCoroutine(writingQUEST());
        // Only variant counts 1 to 3 change the buttons; button 1 is never hidden, only retitled.
        if (Node[CurrentNode].Variant.Length == 1)
        {
            but1text.text = Node[CurrentNode].Variant[0].VariantText;
            but2.gameObject.SetActive(false);
            but2.enabled = false;
            but2text.text = "";
            but3.gameObject.SetActive(false);
            but3.enabled = false;
            but3text.text = "";
        }
        if (Node[CurrentNode].Variant.Length == 2)
        {
            but1text.text = Node[CurrentNode].Variant[0].VariantText;
            but2.gameObject.SetActive(true);
            but2.enabled = true;
            but2text.text = Node[CurrentNode].Variant[1].VariantText;
            but3.gameObject.SetActive(false);
            but3.enabled = false;
            but3text.text = "";
        }
        if (Node[CurrentNode].Variant.Length == 3)
        {
            // Node 12 filters its three answers by the flags: neither flag shows answer 1 only,
            // key alone adds answer 2, photo alone adds answer 3, both show all three. Any other
            // three-answer node shows all.
            if (CurrentNode == 12 && photo == false && key == false)
            {
                but1text.text = Node[CurrentNode].Variant[0].VariantText;
                but2.gameObject.SetActive(false);
                but2.enabled = false;
                but2text.text = "";
                but3.gameObject.SetActive(false);
                but3.enabled = false;
                but3text.text = "";
            }
            else if (CurrentNode == 12 && photo == false && key == true)
            {
                but1text.text = Node[CurrentNode].Variant[0].VariantText;
                but2.gameObject.SetActive(true);
                but2.enabled = true;
                but2text.text = Node[CurrentNode].Variant[1].VariantText;

                but3.gameObject.SetActive(false);
                but3.enabled = false;
                but3text.text = "";
            }
            else if (CurrentNode == 12 && photo == true && key == false)
            {
                but1text.text = Node[CurrentNode].Variant[0].VariantText;
                but2.gameObject.SetActive(false);
                but2.enabled = false;
                but2text.text = "";
                but3text.text = "";
                but3text.text = Node[CurrentNode].Variant[2].VariantText;
                but3.gameObject.SetActive(true);
                but3.enabled = true;
            }
            else
            {
                but1text.text = Node[CurrentNode].Variant[0].VariantText;
                but2.gameObject.SetActive(true);
                but2.enabled = true;
                but2text.text = Node[CurrentNode].Variant[1].VariantText;
                but3.gameObject.SetActive(true);
                but3.enabled = true;
                but3text.text = Node[CurrentNode].Variant[2].VariantText;
            }
        }



    }
    IEnumerator writingQUEST()
    {
        maintext.text = "";
        foreach (char c in Node[CurrentNode].QuestText)
        {
            maintext.text += c.ToString();
            audioSource.PlayOneShot(let);
            // At 0.02 s per letter, a 100-letter question types out in about two seconds.
            yield return new WaitForSeconds(0.02f);
        }
    }
}
