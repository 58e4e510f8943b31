using UnityEngine;

/// <summary>
/// Marker component on enemies' bullets.
/// </summary>
public class enemyBullet : MonoBehaviour
{
}
