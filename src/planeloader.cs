/*
 * Holds the Begin and End transforms that planePlacer reads.
 */
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

public class planeloader : MonoBehaviour
{
    public Transform Begin;
    public Transform End;

    void Start()
    {
        
    }

    void Update()
    {
    }
}
