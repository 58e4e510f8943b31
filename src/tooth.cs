/*
 * Fades in the molbtooth image on start; when a molbplayer touches it, destroys the object tagged
 * minigamemolb and activates the deathscreen child of the object tagged death.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class tooth : MonoBehaviour
{
    molbplayer character;
    public GameObject molbtooth;

     protected virtual void OnTriggerEnter2D(Collider2D collider)
    { 
         character = collider.GetComponent<molbplayer>();
        
        if(character)
        {
            Destroy(GameObject.FindGameObjectWithTag("minigamemolb"));
            GameObject.FindGameObjectWithTag("death").transform.Find("deathscreen").gameObject.SetActive(true);
          

        }
    }
    IEnumerator visible()
    {
        float f = 0.05f;
        // Alpha starts at 0.05 and rises by 0.05 every 0.1 seconds while it is below 1, so the
        // image becomes nearly opaque in about two seconds.
        while(f<1f)
        {
            Color c = molbtooth.GetComponent<Image>().color;
            c.a = f;
            molbtooth.GetComponent<Image>().color = c;
            yield return new WaitForSeconds(0.1f);
            f+=0.05f;
        }
    }
    void Start()
    {StartCoroutine(visible());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
