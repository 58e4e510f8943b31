using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// F3 toggles the debug overlay; hidden is true while it is off.
/// </summary>
public class otladka : MonoBehaviour
{
    private bool hidden = true;
    public GameObject debug;
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F3)) {
            f3();
        }
    }

    void f3 () {
        if (!hidden) 
        {
            hidden = true;
            this.debug.SetActive(false);
        }
        else if (hidden)
        {
            hidden = false;
            this.debug.SetActive(true);
        }

    }
}
