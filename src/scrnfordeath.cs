using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Shows the death screen with game time frozen. Head and lord images fade in, and a random replics
/// line is typed onto lord; two real seconds later the two answer buttons fade in with var1 and
/// var2 typed on them. ext and trgn restart time and load scene or scene2.
/// </summary>
public class scrnfordeath : MonoBehaviour
{
    public replics[] nodes;
    public GameObject lord;
    public GameObject head;
    public GameObject but1;
    public GameObject but2;
    public AudioSource audioSource;
    public AudioClip audioClip;
    public string scene;
    public string scene2;
    private int index;
    
    void Start()
    {
        // With timeScale 0, every wait here uses real time; scaled waits would never finish.
        Time.timeScale = 0f;
        startScreen();
    }

    private void startScreen()
    {
        StartCoroutine(visible(head));
        StartCoroutine(visible(lord));
        // The int Range excludes its maximum, so index runs from 0 to nodes.Length - 1.
        index = Random.Range(0,nodes.Length); 
        StartCoroutine(lordrep(lord, nodes[index].text));
        StartCoroutine(delayedNext());
    }

    void next() {
        StartCoroutine(visible(but1));
        StartCoroutine(visible(but2));
        StartCoroutine(lordrep(but1, nodes[index].var1));
        StartCoroutine(lordrep(but2, nodes[index].var2));
    }

    private IEnumerator delayedNext() {
        yield return new WaitForSecondsRealtime(2f);
        next();
    }

    private IEnumerator lordrep(GameObject target, string text)
    {
        target.active = true;
        target.GetComponentInChildren<Text>().text = "";
        foreach (char symbol in text)
        {
            target.GetComponentInChildren<Text>().text += symbol;
            audioSource.PlayOneShot(audioClip);
            yield return new WaitForSecondsRealtime(0.02f);
        }
    }

    private IEnumerator visible(GameObject gameObject)
    {
        gameObject.active = true;
        // Alpha rises by 0.05 every 0.1 real seconds until it reaches 1, about two seconds.
        for (float i = 0.05f; i < 1; i += 0.05f)
        {
            Color c = gameObject.GetComponent<Image>().color;
            c.a = i;
            gameObject.GetComponent<Image>().color = c;
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }
    public void ext()
    {
        // timeScale is not reset by a scene load, so it is restored before loading.
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
    }
    public void trgn()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene2);
    }
}

/// <summary>
/// One death-screen line and its two answers.
/// </summary>
[System.Serializable]
public class replics
{
    public string text;
    public string var1;
    public string var2;
}
