using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one enemy ball of the mini-game. It fades in, waits before chasing, moves toward the player
/// every frame and removes itself after five seconds. Touching the player destroys the object
/// tagged minigamemolb and shows the death screen. A ballbullet hit stops its looping sound, plays
/// the death clip and destroys the ball.
/// </summary>
public class moleball : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed;
    private GameObject player;
    public GameObject molbball;
    private molbplayer character;
    public AudioSource ballsource;
    public AudioSource ballsource2;
    public AudioClip balldie;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        this.character = collider.GetComponent<molbplayer>();
        if (this.character)
        {
            GameObject game = GameObject.FindGameObjectWithTag("minigamemolb");
            Destroy(game);
            GameObject canvas = GameObject.FindGameObjectWithTag("death");
            GameObject scrn = canvas.transform.Find("deathscreen").gameObject;
            scrn.SetActive(true);
        }
        ballbullet bullet = collider.GetComponent<ballbullet>();
        if (bullet)
        {
            ballsource2.Stop();
            ballsource.PlayOneShot(balldie);
            // The death clip plays through the canvas source set in Start, which outlives this
            // ball.
            Object.Destroy(this.gameObject);
        }
    }

    void Start()
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("molbimage");
        // ballsource is replaced by the canvas's AudioSource, whatever was assigned in the
        // inspector.
        ballsource = canvas.GetComponent<AudioSource>();
        molbball.GetComponent<Animator>().enabled = false;
        StartCoroutine(visible());
        player = GameObject.FindGameObjectWithTag("molbplayer");
        rb = GetComponent<Rigidbody2D>();
        // The ball removes itself after five seconds even if it never touches the player or a
        // bullet.
        Destroy(this.gameObject, 5f);
    }
    IEnumerator visible()
    {
        // Alpha rises by 0.05 every 0.1 s until it reaches 1, about two seconds, and only then is
        // the animator enabled.
        for (float i = 0.05f; i < 1; i += 0.05f)
        {
            Color c = molbball.GetComponent<Image>().color;
            c.a = i;
            molbball.GetComponent<Image>().color = c;
            yield return new WaitForSeconds(0.1f);
        }
        molbball.GetComponent<Animator>().enabled = true;
    }
    void Update()
    {
        // Each frame schedules moveballs one second ahead, so movement starts a second after the
        // first frame and then runs about once per frame.
        Invoke("moveballs", 1f);
    }
    void moveballs()
    {
        // Restarts the looping sound if it has stopped.
        if (!ballsource2.isPlaying) ballsource2.Play();
        // The player's position is taken into the ball's parent space, as the player may ride a
        // platform.
        molbball.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(molbball.GetComponent<RectTransform>().localPosition, molbball.transform.parent.InverseTransformPoint(player.transform.position), (speed) * Time.deltaTime);
    }

}
