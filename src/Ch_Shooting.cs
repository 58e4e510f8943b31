using UnityEngine;

/// <summary>
/// The hero's gun: the left mouse button fires one bullet of the chosen type toward the crosshair.
/// </summary>
public class Ch_Shooting : MonoBehaviour
{
    public PRIZEL prizel;
    public float speed = 20f;
    public float time = 1f;
    private int type = 1;
    private Bullet bullet;

    void Start()
    {
        bullet = Resources.Load<Bullet>("Bullet");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Bullet newbullet = Instantiate(bullet, transform.position, transform.rotation);
            newbullet.Type = type;
            newbullet.Parent = gameObject;
            newbullet.Direction = (prizel.transform.position - transform.position).normalized;
            newbullet.Speed = speed;
            newbullet.tm = time;
        }
    }

    /// <summary>
    /// Weapons 1 to 6, picked from the weapon menu.
    /// </summary>
    public void gunchange(int n)
    {
        type = n;
    }
}
