using UnityEngine;

/// <summary>
/// Homing shot for the minigame: picks the closer of the heart or the nearest ball to the player at
/// spawn and flies at it in UI local space until it hits or the target disappears.
/// </summary>
public class ballbullet : MonoBehaviour
{
    public GameObject bulletball;
    private Rigidbody2D rb;
    public float speed;
    private GameObject heart;
    private GameObject ball;
    private GameObject player;
    private bool moveball = false;
    private void Start()
    {
        bulletball.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        player = GameObject.FindGameObjectWithTag("molbplayer");
        heart = GameObject.FindGameObjectWithTag("molbheart");
        ball = GameObject.FindGameObjectWithTag("molbball");
        // With neither a heart nor a ball present there is nothing to chase, so the shot removes
        // itself.
        if (heart && ball)
        {
            // The tag lookup above returns an arbitrary ball, so the nearest one to the player is
            // searched for, starting from the heart's distance; the nearer of the two ends in heart.
            findnearestball();
            moveball = true;
        }
        else if (heart && !ball)
        {
            moveball = true;
        }
        else if (!heart && ball)
        {
            findnearestball();
            moveball = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
        rb = GetComponent<Rigidbody2D>();
    }
    private void findnearestball()
    {
        var balls = GameObject.FindGameObjectsWithTag("molbball");
        // Balls no nearer than the heart (or 1000 units with no heart) are never chosen; if none is
        // closer, heart keeps whatever it held before.
        // The player may ride a platform, so its position is taken into the shot's parent space.
        var playerpos = bulletball.transform.parent.InverseTransformPoint(player.transform.position);
        var mindist = heart ? Vector3.Distance(playerpos, heart.GetComponent<RectTransform>().localPosition) : 1000f;
        foreach (GameObject anyball in balls)
        {
            if (Vector3.Distance(playerpos, anyball.GetComponent<RectTransform>().localPosition) < mindist)
            {
                mindist = Vector3.Distance(playerpos, anyball.GetComponent<RectTransform>().localPosition);
                heart = anyball;
            }
        }
    }
    void Update()
    {
        if (moveball)
        {
            // If the target was destroyed by another shot, this one goes too rather than freezing
            // in place.
            if (heart)
                bulletball.GetComponent<RectTransform>().localPosition = Vector2.MoveTowards(bulletball.GetComponent<RectTransform>().localPosition, heart.GetComponent<RectTransform>().localPosition, speed * Time.deltaTime);
            else
                Destroy(this.gameObject);
        }

    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<molbheart>())
        {
            Destroy(this.gameObject);

        }
        if (collider.GetComponent<moleball>())
        {
            Destroy(this.gameObject);
        }
    }
}
