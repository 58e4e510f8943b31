using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the player of a UI mini-game: axis input sets the rigidbody velocity each frame, and
/// holding Jump fires balls at a limited rate while any object tagged molbball or molbheart exists.
/// On touching a platform the player's RectTransform is parented to it, and on leaving it goes back
/// under the canvas tagged molbimage.
/// </summary>
public class molbplayer : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector3 move;
    public float speed;
    public float rate;
    public GameObject molbplayerr; 
    private bool shooting;
    public Object ballbulletRef;
    private GameObject canvasforparent;
    public GameObject image;
    private bool reloading;
    private int lives = 1;
    public AudioSource audioSource;
    public AudioClip ballshot;

    void Awake()
    {
        // The rigidbody is fetched in Awake so it is ready before the first Update.
        this.rb = GetComponent<Rigidbody2D>();
    }
    void Start()
    {
        canvasforparent = GameObject.FindGameObjectWithTag("molbimage");
    }

    void freemovement() {
    this.move.x = Input.GetAxis("Horizontal");
    this.move.y = Input.GetAxis("Vertical");
    // Each axis lies in -1 to 1, so each component is at most speed; full diagonal input gives a
    // magnitude of speed * 1.41.
    this.rb.velocity = new Vector2 (move.x * speed, move.y * speed);
    }
    void Update()
    {
    freemovement();
    if (shooting) {
        shoot();
                    }
    if (Input.GetButtonDown("Jump"))
            {
                // Shooting starts only when a target exists at the moment Jump is pressed;
                // releasing Jump stops it.
                if (GameObject.FindGameObjectWithTag("molbball")||GameObject.FindGameObjectWithTag("molbheart")) {
                    shooting = true;
                }
            }
    if (Input.GetButtonUp("Jump"))
        {
         shooting = false;
        }
    }

    void shoot() {
        // The reloading flag limits fire to one shot per rate seconds; shootrate clears it and hides
        // the indicator image.
        if (!reloading) {
         GameObject bullet = (GameObject)Instantiate(ballbulletRef);   
        // The bullet is parented to the mini-game canvas and placed at the player's world position,
        // which holds while the player rides a platform.
        bullet.GetComponent<RectTransform>().SetParent(this.canvasforparent.transform);
        bullet.GetComponent<RectTransform>().position = molbplayerr.GetComponent<RectTransform>().position;
        audioSource.PlayOneShot(ballshot);
        reloading = true;
        this.image.active = true;
        // shootrate is invoked by name after rate seconds; with rate = 0.5, holding Jump fires
        // about twice a second.
        Invoke("shootrate",rate);
        }
    }

    void shootrate() {
        this.image.active = false;
        reloading = false;
    }

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("molbplatform"))
        {
            // Parenting to the platform carries the player along as it moves.
            molbplayerr.GetComponent<RectTransform>().SetParent(collision.transform);
        }
    }

    protected virtual void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("molbplatform"))
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("molbimage");
            // The canvas is looked up by tag again at this moment rather than reusing
            // canvasforparent.
            molbplayerr.GetComponent<RectTransform>().SetParent(canvas.GetComponent<RectTransform>());
        }
    }
}
