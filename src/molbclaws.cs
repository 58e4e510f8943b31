/*
 * Drives one claw spawned by the claw minigame: it plays a sound, fades in, then moves in a
 * direction chosen by its rotation until it passes a bound and destroys itself. Touching a
 * molbplayer destroys the object tagged "minigamemolb" and shows the "deathscreen" child of the
 * object tagged "death".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class molbclaws : MonoBehaviour
{
    Rigidbody2D rb;
    public float speed;
    molbplayer character;
	public GameObject molbclaw;
	public AudioSource audioSource;
	public AudioClip audioClip;
	bool left = false;
	bool up = false;
	bool bottom = false;
	void Start()
	{
		audioSource.PlayOneShot(audioClip);
		StartCoroutine(visible());
		rb = GetComponent<Rigidbody2D>();
	}
	IEnumerator visible()
	{
		// Alpha rises by 0.05 every 0.1 s, from 0.05 to just under 1, about two seconds in all.
		for (float f = 0.05f; f < 1; f += 0.05f)
		{
			Color c = molbclaw.GetComponent<Image>().color;
			c.a = f;
			molbclaw.GetComponent<Image>().color = c;
			yield return new WaitForSeconds(0.1f);
		}
	}
	void Update()
    {
		// This runs every frame, so moveclaw also runs once per frame, each call one second after
		// the frame that scheduled it; the claw stays still for its first second.
		Invoke("moveclaw", 1f);

	}
	void moveclaw()
    {

        // The sign of the rotation quaternion's z component picks the direction: zero moves right
        // to x 600, positive moves up to y 500, negative moves down to y -500.
        if (molbclaw.GetComponent<RectTransform>().localRotation.z == 0)
        {
			if (molbclaw.GetComponent<RectTransform>().localPosition.x < 600)
			{
				molbclaw.GetComponent<RectTransform>().localPosition = new Vector3(molbclaw.GetComponent<RectTransform>().localPosition.x + speed * Time.deltaTime, molbclaw.GetComponent<RectTransform>().localPosition.y);

			}
			else
			{
				Destroy(gameObject);
			}

		}
        else if(molbclaw.GetComponent<RectTransform>().localRotation.z > 0)
        {
			if (molbclaw.GetComponent<RectTransform>().localPosition.y < 500)
			{
				molbclaw.GetComponent<RectTransform>().localPosition = new Vector3(molbclaw.GetComponent<RectTransform>().localPosition.x, molbclaw.GetComponent<RectTransform>().localPosition.y + speed * Time.deltaTime);
			}
			else
			{
				Destroy(gameObject);
			}
		}
        else if(molbclaw.GetComponent<RectTransform>().localRotation.z < 0)
        {
			if (molbclaw.GetComponent<RectTransform>().localPosition.y > -500)
			{
				molbclaw.GetComponent<RectTransform>().localPosition = new Vector3(molbclaw.GetComponent<RectTransform>().localPosition.x, molbclaw.GetComponent<RectTransform>().localPosition.y - speed * Time.deltaTime);

			}
			else
			{
				Destroy(gameObject);
			}
		}
		
	}


    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        character = collider.GetComponent<molbplayer>();
        if (character)
        {
			GameObject.Destroy(GameObject.FindGameObjectWithTag("minigamemolb"));
			GameObject.FindGameObjectWithTag("death").transform.Find("deathscreen").gameObject.SetActive(true);
        }
    }
}
