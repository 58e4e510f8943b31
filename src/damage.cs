using UnityEngine;

/// <summary>
/// Base for things that deal damage, such as the rocket's explosion.
/// </summary>
public class damage : MonoBehaviour
{
}
