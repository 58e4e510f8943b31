using UnityEngine;

/// <summary>
/// First bullet hit darkens the room and swaps the sprite; hit keeps it one-shot.
/// </summary>
public class komnata_script : MonoBehaviour
{   
    public SpriteRenderer svet;
    public SpriteRenderer temnota;
    public SpriteRenderer dom;
    public Sprite sprite2;
    bool hit = false;
    // Start is called before the first frame update
    void Start()
    {
        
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

	if(bullet != null && !hit)         // Если хотя бы какая-то пуля попала
	{
		hit = true;
        temno();
        
	}

}

    void temno()
    {
        svet.enabled = false;
        temnota.enabled = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = sprite2;
        dom.enabled = true;
    }
    }
