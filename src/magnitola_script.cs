using UnityEngine;

/// <summary>
/// First bullet hit starts the animation and music once.
/// </summary>
public class magnitola_script : Unit
 {  private Animator animator;
    public AudioSource music;
    bool playing = false;
    

    // Start is called before the first frame update
    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();

    }
    protected virtual void Start()
    {
        
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        
    }
    protected virtual void OnTriggerEnter2D(Collider2D collider)
{
	// collider2d - объект, с которым мы столкнулись
	Bullet bullet = collider.GetComponent<Bullet>();
	// попытка получить с коллайдера компонент "пуля"

	if(bullet != null && !playing)         // Если хотя бы какая-то пуля попала
	{
        playing = true;
        play();
        
	}

}
    private void play(){
        animator.SetInteger("magn_state", 1);
        music.Play();
    }

}
