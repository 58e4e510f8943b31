/*
 * Moves the heart target back and forth between x -400 and 400 and counts ballbullet hits against
 * health. Each hit plays audioClip through the AudioSource on the object tagged "molbimage", which
 * is looked up every frame. At zero health the music stops, the object tagged "minigamemolb" is
 * destroyed and the "finalscreen" child of the object tagged "final" is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class molbheart : MonoBehaviour
{
    Rigidbody2D rb;
	private bool movedirection = true;
    public float speed;
	public GameObject molbheartt;
	AudioSource audioSource;
	public AudioSource audioSource2;
	public AudioClip audioClip;
	public int health = 30;
	void Start()
	{
		audioSource2.Play();
		molbheartt.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		rb = GetComponent<Rigidbody2D>();
		StartCoroutine(visible());
	}
	IEnumerator visible()
	{
		for (float f = 0.05f; f < 1; f += 0.05f)
		{
			Color c = molbheartt.GetComponent<Image>().color;
			c.a = f;
			molbheartt.GetComponent<Image>().color = c;
			yield return new WaitForSeconds(0.05f);
		}
	}
	void Update()
    {
		GameObject canvas = GameObject.FindGameObjectWithTag("molbimage");
		audioSource = canvas.GetComponent<AudioSource>();
		moveheart();
	}
    void moveheart()
    {
		// Direction flips only after a bound is passed, so the heart overshoots by one frame's
		// step; at speed 200 and 0.02 s frames, that is 4 units.
		if (molbheartt.GetComponent<RectTransform>().localPosition.x > 400)
		{
			movedirection = false;
		}
		else if (molbheartt.GetComponent<RectTransform>().localPosition.x < -400)
		{
			movedirection = true;
		}
		if (movedirection)
		{

			molbheartt.GetComponent<RectTransform>().localPosition = new Vector3(molbheartt.GetComponent<RectTransform>().localPosition.x
					+ speed * Time.deltaTime, molbheartt.GetComponent<RectTransform>().localPosition.y);

		}
		else
		{
			molbheartt.GetComponent<RectTransform>().localPosition = new Vector3(molbheartt.GetComponent<RectTransform>().localPosition.x
					- speed * Time.deltaTime, molbheartt.GetComponent<RectTransform>().localPosition.y);
		}



	}




    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<ballbullet>())
        {
			audioSource.PlayOneShot(audioClip);
			health--;
			Debug.Log(health);
            // The equality check fires once: with the default of 30, the thirtieth hit ends the
            // game, and later hits only count below zero.
            if(health == 0)
            {
				audioSource2.Stop();
				GameObject.Destroy(GameObject.FindGameObjectWithTag("minigamemolb"));
				GameObject.FindGameObjectWithTag("final").transform.Find("finalscreen").gameObject.SetActive(true);
            }
        }
    }
}
