/*
 * Empty marker: Bullet destroys itself on colliders carrying this component.
 */
using UnityEngine;

public class Bullet_block : MonoBehaviour
{
}
