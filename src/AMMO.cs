using UnityEngine;

/// <summary>
/// Ammo pickup; destr removes it once it is picked up.
/// </summary>
public class AMMO : MonoBehaviour
{
    public void destr()
    {
        Destroy(gameObject);
    }
}
