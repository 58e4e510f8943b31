using UnityEngine;

/// <summary>
/// A bullet hit disables the laser script on camera1, greys the light and removes the projector.
/// </summary>
public class radar : MonoBehaviour
{
    GameObject sdp;
    public GameObject camera1;
    public GameObject projector;
    public SpriteRenderer blink;
    public Sprite gray;

    void Start()
    {
        sdp = Resources.Load<GameObject>("SDP");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collider)
{
	// collider2d - объект, с которым мы столкнулись
	Bullet bullet = collider.GetComponent<Bullet>();
	// попытка получить с коллайдера компонент "пуля"

	if(bullet != null)         // Если хотя бы какая-то пуля попала
	{
		Instantiate(sdp, transform.position,Quaternion.Euler(0,0,0));  
        camera1.GetComponent<SCRIPT_FOR_LASER>().enabled = false;
        blink.sprite = gray;
        Destroy(projector);
        
	}
    

}
}
