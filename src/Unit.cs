/*
 * Base for units: ReceiveDamage does nothing unless overridden; Die deactivates the object.
 */
using UnityEngine;

public class Unit : MonoBehaviour 
{

    public virtual void ReceiveDamage()
    {

    }

    protected virtual void Die()
    {
        gameObject.SetActive(false);
    }


}
