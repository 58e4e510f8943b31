/*
 * Fades a minigame platform in, then slides it left and right between x -350 and 350 at speed
 * units per second, with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class molbplafrom : MonoBehaviour
{
    Rigidbody2D rb;
    public float speed;
	public GameObject molbplatform;
	private bool movedirection = true;
	void Start()
    {
		rb = GetComponent<Rigidbody2D>();
		StartCoroutine(visible());
	}
	IEnumerator visible()
	{
		// Alpha rises by 0.05 every 0.05 s, so the fade lasts about one second.
		for (float f = 0.05f; f < 1; f += 0.05f)
		{
			Color c = molbplatform.GetComponent<Image>().color;
			c.a = f;
			molbplatform.GetComponent<Image>().color = c;
			yield return new WaitForSeconds(0.05f);
		}
	}
	void Update()
    {
		moveplatform();
    }

	void moveplatform()
    {
		// Example: at x 360 the direction turns left and stays so until x drops below -350, where
		// it turns right again.
		if(molbplatform.GetComponent<RectTransform>().localPosition.x > 350)
        {
			movedirection = false;
		} else if(molbplatform.GetComponent<RectTransform>().localPosition.x < -350)
        {
			movedirection = true;
		}
        if (movedirection)
		{

			// The new Vector3 keeps x and y and sets local z to zero.
			molbplatform.GetComponent<RectTransform>().localPosition = new Vector3(molbplatform.GetComponent<RectTransform>().localPosition.x 
				+ speed * Time.deltaTime, molbplatform.GetComponent<RectTransform>().localPosition.y);

		}
        else
		{
			molbplatform.GetComponent<RectTransform>().localPosition = new Vector3(molbplatform.GetComponent<RectTransform>().localPosition.x
				- speed * Time.deltaTime, molbplatform.GetComponent<RectTransform>().localPosition.y);
		}
		
		
		
	}
}
