using UnityEngine;

/// <summary>
/// No behaviour; serves only as a marker component.
/// </summary>
public class spike : MonoBehaviour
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
