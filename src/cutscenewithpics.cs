/*
 * Plays a slide cutscene: the first slide shows text only, and each E press moves on, fading the
 * next picture in and typing its text with color markers and letter sounds. The index i points one
 * past the slide on screen, so when it equals the slide count the next E hides everything and
 * loads nextscene asynchronously behind a loading panel, waiting for a key before switching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class cutscenewithpics : MonoBehaviour
{
    [System.Serializable]
    public class Picscene
    {
        public Sprite imagepic;
        [TextArea]
        public string text;

    }
    public GameObject fieldoftext;
    public GameObject image;
    public Picscene[] picscenes;
    public GameObject bute;
    public Font font;
    public AudioSource audioSource;
    public AudioClip textwrshot;
    public AudioClip textwrshot1;
    public AudioClip textwrshot2;
    public AudioClip butshot;
    public string nextscene;

    public GameObject loadpan;
    public GameObject annotation;

    public Slider bar;
    /// <summary>
    /// With three slides, Start shows slide 0, two E presses show slides 1 and 2, and the third
    /// press, with i at 3, starts the load.
    /// </summary>
    private int i;
    void Start()
    {
        bute.SetActive(false);
        image.active = false;
        fieldoftext.SetActive(true);
        fieldoftext.GetComponent<Text>().font = font;
        fieldoftext.GetComponent<Text>().fontSize = 30;
        StartCoroutine(writing());
        i++;
    }
    void changescene()
    {
        bute.SetActive(false);
        fieldoftext.GetComponent<Text>().text = "";
        StartCoroutine(visible());
        image.active = true;
        image.GetComponent<Image>().sprite = picscenes[i].imagepic;
        fieldoftext.GetComponent<Text>().font = font;
        fieldoftext.GetComponent<Text>().fontSize = 30;
        StartCoroutine(writing());
        // StartCoroutine runs writing up to its first yield at once, so it has already taken
        // picscenes[i] before this increment.
        i++;
    }
    IEnumerator writing()
    {
        bool purple = false;
        bool red = false;
        bool maroon = false;
        bool aqua = false;
        bool fuchsia = false;
        // Markers ~ purple, @ red, ^ maroon, % teal and $ fuchsia switch coloring on and /
        // switches all off; markers are not printed but still take a 0.06 s wait. If several are
        // on, the earliest in this chain wins, e.g. "~Hi/ you" prints H and i in purple and the
        // rest plain.
        foreach (char c in picscenes[i].text)
        {
            if (c == '~')
                purple = true;
            else if (c == '@')
                red = true;
            else if (c == '^')
                maroon = true;
            else if (c == '%')
                aqua = true;
            else if (c == '$')
                fuchsia = true;
            else if (c == '/')
            {
                purple = false;
                red = false;
                maroon = false;
                aqua = false;
                fuchsia = false;
            }
            else if (purple)
            {
                Text text = fieldoftext.GetComponent<Text>();
                // Each colored letter gets its own rich-text tag, so the text stays valid markup
                // even if typing stops midway.
                text.text += "<color=purple>" + c.ToString() + "</color>";
                audioSource.PlayOneShot(textwrshot);
            }
            else if (red)
            {
                Text text = fieldoftext.GetComponent<Text>();
                text.text += "<color=red>" + c.ToString() + "</color>";
                audioSource.PlayOneShot(textwrshot1);
            }
            else if (maroon)
            {
                Text text = fieldoftext.GetComponent<Text>();
                text.text += "<color=maroon>" + c.ToString() + "</color>";
                audioSource.PlayOneShot(textwrshot2);
            }
            else if (aqua)
            {
                Text text = fieldoftext.GetComponent<Text>();
                text.text += "<color=teal>" + c.ToString() + "</color>";
                audioSource.PlayOneShot(textwrshot);
            }
            else if (fuchsia)
            {
                Text text = fieldoftext.GetComponent<Text>();
                text.text += "<color=fuchsia>" + c.ToString() + "</color>";
                audioSource.PlayOneShot(textwrshot1);
            }
            else if (c == ' ')
            {
                fieldoftext.GetComponent<Text>().text += c.ToString();
            }
            else
            {
                fieldoftext.GetComponent<Text>().text += c.ToString();
                audioSource.PlayOneShot(textwrshot2);
            }


            yield return new WaitForSeconds(0.06f);
        }
        // The prompt appears only after the whole text is typed; an earlier E skips straight to
        // the next slide.
        bute.SetActive(true);
    }
    IEnumerator visible()
    {
        // Alpha climbs by 0.05 every 0.1 s while below 1, about two seconds in all; an E press
        // stops it at a partial alpha until the next fade restarts from 0.05.
        for (float f = 0.05f; f < 1f; f += 0.05f)
        {
            Color a = image.GetComponent<Image>().color;
            a.a = f;
            image.GetComponent<Image>().color = a;
            yield return new WaitForSeconds(0.1f);
        }

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            audioSource.PlayOneShot(butshot);
            StopAllCoroutines();

            if (i == picscenes.Length)
            {
                image.GetComponent<Image>().enabled = false;
                fieldoftext.GetComponent<Text>().text = "";
                bute.SetActive(false);
                StartCoroutine(AsyncLoad(nextscene));
                // Update stops here, so the key pressed at the loading prompt only lets the scene in.
                enabled = false;

            }
            else
            {
                changescene();
            }
        }
    }
    IEnumerator AsyncLoad(string val)
    {

        // Scaled time is frozen while loading; the loop below waits with yield return null, which
        // timeScale does not affect.
        Time.timeScale = 0f;

        loadpan.SetActive(true);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(val);

        asyncLoad.allowSceneActivation = false;

        // With allowSceneActivation false, progress stops at 0.9 and isDone stays false until a
        // key press lets the scene activate.
        while (!asyncLoad.isDone)
        {

            bar.value = asyncLoad.progress;
            if (asyncLoad.progress >= 0.9f)
            {
                if (!asyncLoad.allowSceneActivation)
                {
                    annotation.SetActive(true);
                    if (Input.anyKeyDown)
                    {
                        asyncLoad.allowSceneActivation = true;

                        Time.timeScale = 1.0f;
                    }
                }
            }
            yield return null;
        }
    }
}
