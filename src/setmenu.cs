/*
 * tomenu loads the scene named MainMenu; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class setmenu : MonoBehaviour
{
    public void tomenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
