/*
 * Loads the scene named nextlvl when the hero presses F inside this trigger, but only while radio
 * is null. Loading pauses the game and shows loadpan, with bar tracking progress. It then shows
 * annotation and waits for any key before it switches scene and restores timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class firstmmet : MonoBehaviour
{

    private bool inZone = false;
    public GameObject text2;
    public string nextlvl;
    public GameObject loadpan;
    public GameObject annotation;
    public Slider bar;
    public GameObject radio;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Unity's overloaded null check also counts a destroyed radio as null, so a destroyed
        // radio lets this prompt appear.
        if (collider.GetComponent<CH_movement>() && (radio == null))
        {
            inZone = true;
            text2.GetComponent<Text>().text = "Нажмите F для взаимодействия";
        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.GetComponent<CH_movement>())
        {
            inZone = false;
            text2.GetComponent<Text>().text = "";
        }
    }
    private void Start()
    {
      
    }
    public void nextlevel()
    {
        StartCoroutine(AsyncLoad(nextlvl));
    }
    IEnumerator AsyncLoad(string val)
    {
        Time.timeScale = 0f;
        loadpan.SetActive(true);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(val);
        asyncLoad.allowSceneActivation = false;

        while (!asyncLoad.isDone)
        {
            bar.value = asyncLoad.progress;
            // Progress halts at 0.9 while allowSceneActivation is false, so this branch repeats
            // every frame until a key is pressed.
            if (asyncLoad.progress >= 0.9f && !asyncLoad.allowSceneActivation)
            {
                annotation.SetActive(true);
                if (Input.anyKeyDown)
                {
                    asyncLoad.allowSceneActivation = true;
                    Time.timeScale = 1f;
                }
            }
            yield return null;
        }
    }
    private void Update()
    {
        // Cleared first so a second F press cannot start another load.
        if (inZone && Input.GetKeyDown(KeyCode.F))
        {
            inZone = false;
            nextlevel();
        }
    }
}
