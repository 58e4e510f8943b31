using UnityEngine;

/// <summary>
/// Holds no behaviour; both messages are empty.
/// </summary>
public class SPD30 : MonoBehaviour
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
