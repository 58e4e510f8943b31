/*
 * Barrel trigger: an object tagged 999 plays the Pain sound and is moved to the respawn point. An
 * object tagged 888 sets the animator to destr and, 0.25 seconds later, to third.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    private int i;
    
    [SerializeField]
    private AudioSource Pain;
    
    public GameObject respawn;
    
    private Animator animator;

    private BOCHKASTATE State
    {
        get { return (BOCHKASTATE)animator.GetInteger("State"); }

        set { animator.SetInteger("State", (int)value); }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "999")
        {
            Pain.Play();
            other.transform.position = respawn.transform.position;
        }

        if (other.tag == "888")
        {
            State = BOCHKASTATE.destr;
            Invoke("state3", 0.25f);
        }
    }

    void state3()
    {
        State = BOCHKASTATE.third;
    }
    
    private void game_over()
    {
        Application.LoadLevel(12);

    }
}

/// <summary>
/// The barrel animator's states.
/// </summary>
public enum BOCHKASTATE
{
    /// <summary>
    /// Declaration order sets the integer sent to the animator: first 0, destr 1, third 2.
    /// </summary>
    first,
    destr,
    third
}
