using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour; both messages are empty.
/// </summary>
public class loadlvl : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    
}
