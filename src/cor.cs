using UnityEngine;

/// <summary>
/// On the hero: keeps its controls off from the scene's start while the opening dialogue runs;
/// the dialogue's last line calls last to give them back.
/// </summary>
public class cor : MonoBehaviour
{
    void Start()
    {
        GetComponent<CH_movement>().enabled = false;
        GetComponent<Ch_Shooting>().enabled = false;
    }

    public void last()
    {
        GetComponent<CH_movement>().enabled = true;
        GetComponent<Ch_Shooting>().enabled = true;
    }
}
