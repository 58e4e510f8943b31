using UnityEngine;

/// <summary>
/// An enemy: a Unit with no behaviour of its own; bullets leave blood on it and rockets explode.
/// </summary>
public class Enemy : Unit
{
}
