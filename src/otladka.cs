using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// F3 toggles the debug overlay; k is true while the overlay is hidden.
/// </summary>
public class otladka : MonoBehaviour
{
    private bool k = true;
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
        if (!k) 
        {
            k = true;
            this.debug.SetActive(false);
        }
        else if (k)
        {
            k = false;
            this.debug.SetActive(true);
        }

    }
}
