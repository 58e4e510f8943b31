using UnityEngine;

/// <summary>
/// The hero: walks left and right at speed, jumps with an upward impulse, and loses one of its
/// lives per hit; the last one shows the death screen.
/// </summary>
public class CH_movement : Unit
{
    public float speed = 5f;
    public float jumpForce = 10f;
    public int lives = 3;
    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right * Input.GetAxis("Horizontal"), speed * Time.deltaTime);
        if (Input.GetButtonDown("Jump"))
        {
            rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
        }
    }

    public override void ReceiveDamage()
    {
        lives--;
        if (lives <= 0)
        {
            Die();
        }
    }

    protected override void Die()
    {
        GameObject.FindGameObjectWithTag("death").transform.Find("deathscreen").gameObject.SetActive(true);
    }
}
