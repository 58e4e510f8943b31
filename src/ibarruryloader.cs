/*
 * Marks a chunk's Begin and End points for ibarruryplacer.
 */
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

public class ibarruryloader : MonoBehaviour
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
