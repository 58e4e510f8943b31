/*
 * On the first player entry, activates canvasforparent and shows a chain of speech clouds built
 * from the Node entries, one after another. CreateImage spawns a cloud from surrealRef above NXPSD
 * and types its message letter by letter. It then schedules itself again after that node's time,
 * and after the last node the whole canvas is destroyed 15 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class surrealmonologue : MonoBehaviour
{   
    public GameObject canvasforparent;
    public Sprite spriteforimage;
    public Font font;
    bool started;
    public GameObject NXPSD;
    public Imageparameters[] Node;
    int i=0;
    public Object surrealRef;
    public AudioSource audioSource;
    public AudioClip spell,appear;
    GameObject tmp;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
{
    if (collider.GetComponent<CH_movement>() && !started) {
        canvasforparent.active = true;
        started = true;
        CreateImage();
    };
}
private void CreateImage()
{  
    GameObject go = (GameObject)Instantiate(surrealRef);
    go.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
    go.GetComponentInChildren<Text>().font = font;
    go.GetComponentInChildren<Text>().fontSize = Node[i].font;
    go.GetComponent<RectTransform>().sizeDelta = new Vector2(Node[i].width,Node[i].height);
    float x = NXPSD.transform.position.x;
    float y = NXPSD.transform.position.y;
    go.GetComponent<RectTransform>().localPosition = new Vector3(x,y+3f,0f);
    go.GetComponent<RectTransform>().localScale = new Vector3(0.1f,0.1f,0f);
    audioSource.PlayOneShot(spell);

    // i is passed to the coroutines by value, so each one keeps its own node after the i++ below.
    StartCoroutine(writecloud(go,i));
    StartCoroutine(wait(go,i));
    // With time = 5, the next cloud starts at 5 seconds, this one plays disappear at 8.7 and is
    // destroyed at 9.
    Destroy(go,Node[i].time+4f);
     i++;
    if (i<Node.Length)
    {
        Invoke("CreateImage", Node[i - 1].time);
        
    }
    else
    {
        Destroy(canvasforparent,15f);
    }

}

IEnumerator wait(GameObject go,int i) {
    yield return new WaitForSeconds(Node[i].time+3.7f);
    audioSource.PlayOneShot(spell);
    go.GetComponent<Animator>().Play("disappear");
    }
IEnumerator writecloud(GameObject go, int i)
    {   
        go.GetComponentInChildren<Text>().text = "";
        string text = Node[i].message;
        for (int i2 = 0; i2 < text.Length; ++i2){
            char c = text[i2];
            go.GetComponentInChildren<Text>().text += c.ToString();
            audioSource.PlayOneShot(appear);
            yield return new WaitForSeconds(0.02f);
            };
    }
}
/// <summary>
/// Per-cloud settings: the text, the RectTransform size, the font size, and the delay before the
/// next cloud, which also sets this cloud's lifetime.
/// </summary>
[System.Serializable]
public class Imageparameters
{
    public string message;
    public float width;
    public float height;
    public int font;
    public float time;


}
