/*
 * Opens and closes a door as the tagged Player moves right. Passing firsttrig plays the opening
 * animation. Passing secondtrig then plays close, enables the blocking collider and disables this
 * script so nothing replays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class dverbtrigger : MonoBehaviour
{
    public GameObject firsttrig;
    public GameObject secondtrig;

    public Animator animator;
    public GameObject player;
    private bool action = false;

// Start is called before the first frame update
    void Start()
    {
        // The tag lookup replaces any player assigned in the Inspector.
        player = GameObject.FindGameObjectWithTag("Player");
    }

// Update is called once per frame
    void Update()
    {
        if (!action)
        {
            if (player.transform.position.x > firsttrig.transform.position.x)
            {
                animator.Play("New Animation");
                // The close check starts on the next frame, even if both markers were passed at
                // once.
                action = true;
            }
        }
        else
        {
            if (player.transform.position.x > secondtrig.transform.position.x)
            {
                animator.Play("close");
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                gameObject.GetComponent<dverbtrigger>().enabled = false;
            }
        }
    }
}
