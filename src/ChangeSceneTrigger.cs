/*
 * Lets the hero, meaning any collider with CH_movement, change scene by pressing F inside this
 * trigger. Without WithLoadingScreen it loads SceneToGo at once; with it, the game pauses behind a
 * loading panel with a progress bar and waits for a key before switching. Entering and leaving the
 * zone write and clear the text on the object tagged "annot", which Start finds once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class ChangeSceneTrigger : MonoBehaviour
{
    private GameObject annot;
    public string SceneToGo = "1";
    bool inZone = false;
    public GameObject loadpan;
    public GameObject annotation;
    /// <summary>
    /// Becomes true once a loading-screen load starts, so further F presses and nextlevel calls
    /// start no second load.
    /// </summary>
    private bool isAffected = false;
    public Slider bar;
    public bool WithLoadingScreen; 
    void Start()
    {
        
        annot = GameObject.FindGameObjectWithTag("annot");


    }
    void Update()
    {

        
        if (inZone && !WithLoadingScreen && Input.GetKeyDown(KeyCode.F))
        {
            SceneManager.LoadScene(SceneToGo);
        }else if(inZone && WithLoadingScreen && Input.GetKeyDown(KeyCode.F) && isAffected == false)
        {
            nextlevel();
            isAffected = true;
        }

    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<CH_movement>())
        {
            inZone = true;
            
            annot.GetComponent<Text>().text = "Нажмите F для взаимодействия";
        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.GetComponent<CH_movement>())
        {
            inZone = false;
            annot.GetComponent<Text>().text = "";
        }
    }
    public void nextlevel()
    {
        if (isAffected == false)
        {
            StartCoroutine(AsyncLoad(SceneToGo));
        }
    }
    IEnumerator AsyncLoad(string val)
    {
        // Frames keep running at timeScale 0, so this loop still advances, because it yields null
        // rather than waiting on scaled time.
        Time.timeScale = 0f;
        isAffected = true;
        loadpan.SetActive(true);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(val);
        asyncLoad.allowSceneActivation = false;

        while (!asyncLoad.isDone)
        {
            bar.value = asyncLoad.progress;
            // While activation is held back, Unity stops progress at 0.9, so the bar rests there
            // and the prompt stays until any key allows activation.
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
}
