/*
 * Main menu button handlers: Play and settings load scenes by name, exit quits, and Levels and
 * returnfromlevelsmenu swap which of the two panels is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MAIN_MENU : MonoBehaviour
{
    public GameObject mainmenu;
    public GameObject levelsmenu;
    // Start is called before the first frame update
    void Start()
    {
        // The levels panel begins hidden, so only the main panel shows until Levels is pressed.
        levelsmenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play()
    {
        SceneManager.LoadScene("1");
    }

    public void Levels()
    {
        mainmenu.SetActive(false);
        levelsmenu.SetActive(true);
    }

    public void returnfromlevelsmenu()
    {
        levelsmenu.SetActive(false);
        mainmenu.SetActive(true);
    }
    
    public void exit()
    {
        Debug.Log("EXIT!!");
        Application.Quit();
    }
    public void settings()
    {
        SceneManager.LoadScene("Settings");
    }
}
