/*
 * Runs a boss fight as a sequence of stages from node, each a minigamesfolder whose flags choose
 * which minigames start together while LORD types that stage's phrase. continuegame clears
 * leftover teeth and platforms, hides the heart and starts every flagged minigame for node[index].
 * The ball, laser and claw coroutines and the heart timer each raise index and call continuegame
 * when done, which chains the stages; teeth and platforms start no timer of their own. After the
 * heart stage on the last node, index jumps back to one of two earlier nodes, so stages repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings for one stage: which minigames run, how many waves the ball, laser and claw games
/// spawn, how long the heart stage lasts and what LORD says.
/// </summary>
[System.Serializable]
public class minigamesfolder
{
	public bool clawsm;
	public bool ballsm;
	public bool toothm;
	public bool laserm;
	public bool heartm;
	public bool platformm;

	public int lasermcount;
	public int ballsmcount;
	public int clawsmcount;



	public float hearttime;
	public string lordphrases;


}
public class minigames : MonoBehaviour
{
	[SerializeField] public GameObject LORD;
	public Object molbballRef;
	public Object laserRef;
	public Object toothRef;
	public Object platformRef;
	public Object clawsRef;

	/// <summary>
	/// Spawn anchors whose transforms are copied onto clones; the ball, laser and claw arrays need
	/// at least 7, 3 and 21 entries for the random picks below.
	/// </summary>
	public GameObject[] respawnballs;
	public GameObject[] respawnlaser;
	public GameObject[] respawnteeth;
	public GameObject[] respawnclaws;


	public GameObject canvasforparent;

	public GameObject ballresp;
	public GameObject laserresp;
	public GameObject toothresp;
	public GameObject platformresp;
	public GameObject platformresp1;
	public GameObject clawsresp;
	public GameObject heartt;

	public minigamesfolder[] node;
	/// <summary>
	/// Index of the current stage in node; once it reaches node.Length, continuegame starts
	/// nothing.
	/// </summary>
	private int index = 0;

	public AudioSource lordsource;
	public AudioClip lordshot;
	private int health = 0;
	void Start()
	{
		heartt.active = false;

		continuegame();
	}
	private void destroyTooth()
    {
		GameObject[] _tooth = GameObject.FindGameObjectsWithTag("molbtooth");
		foreach (GameObject obj in _tooth)
		{
			GameObject.Destroy(obj);
		}
	}
	private void destroyPlatform()
    {
		GameObject[] _platform = GameObject.FindGameObjectsWithTag("molbplatform");
		foreach (GameObject obj in _platform)
		{
			GameObject.Destroy(obj);
		}
	}
	private void continuegame()
	{
		if (GameObject.FindGameObjectWithTag("molbtooth"))
		{
			destroyTooth();
		}
		if (GameObject.FindGameObjectWithTag("molbplatform"))
		{
			destroyPlatform();
		}

		heartt.active = false;

		if (index < node.Length)
		{
			StartCoroutine(writingLORD());
			if (node[index].clawsm)
			{
				clawgame();
			}
			if (node[index].ballsm)
			{
				molbballgame();
			}
			if (node[index].toothm)
			{
				toothgame();
			}
			if (node[index].laserm)
			{
				lasergame();
			}
			if (node[index].heartm)
			{
				heartgame();
			}
			if (node[index].platformm)
			{
				Respawnplaform();
			}

		}

	}

	IEnumerator writingLORD()
	{
		LORD.active = true;
		LORD.GetComponentInChildren<Text>().text = "";
		foreach (char Char in node[index].lordphrases)
		{
			LORD.GetComponentInChildren<Text>().text += Char;
			lordsource.PlayOneShot(lordshot);
			yield return new WaitForSeconds(0.02f);
		}
		// LORD stays visible for three seconds after the last letter.
		Invoke("hideLord", 3f);
	}
	private void hideLord()
	{
		LORD.active = false;
	}
	private void molbballgame()
	{
		ballresp.active = true;

		StartCoroutine("molbballs");

	}
	private void Respawnmolbball()
	{
		// Integer Random.Range excludes its upper bound, so rand runs from 0 to 6.
		int rand = Random.Range(0, 7);
		GameObject clone = (GameObject)Instantiate(molbballRef);
		// Each clone goes under the canvas first, so the copied local position and scale are taken
		// in the canvas's space.
		clone.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
		clone.GetComponent<RectTransform>().localPosition = respawnballs[rand].GetComponent<RectTransform>().localPosition;
		clone.GetComponent<RectTransform>().localScale = respawnballs[rand].GetComponent<RectTransform>().localScale;
	}

	IEnumerator molbballs()
	{
		for (int i = 0; i < node[index].ballsmcount; i++)
		{
			// The bound is drawn again on every check: j = 0 always passes and j = 1 passes only
			// when the draw is 2, so each wave spawns one or two balls.
			for (int j = 0; j < Random.Range(1, 3); j++)
			{
				Respawnmolbball();
			}
			// The integer overload again, so waves come one or two seconds apart.
			yield return new WaitForSeconds(Random.Range(1, 3));
		}
		index++;
		ballresp.active = false;
		continuegame();
	}
	private void lasergame()
	{
		laserresp.active = true;

		StartCoroutine("molblaser");

	}
	private void Respawnlaser()
	{
		int rand = Random.Range(0, 3);
		GameObject clone = (GameObject)Instantiate(laserRef);
		clone.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
		clone.GetComponent<RectTransform>().localPosition = respawnlaser[rand].GetComponent<RectTransform>().localPosition;
		clone.GetComponent<RectTransform>().localRotation = respawnlaser[rand].GetComponent<RectTransform>().localRotation;
		clone.GetComponent<RectTransform>().sizeDelta = respawnlaser[rand].GetComponent<RectTransform>().sizeDelta;
		clone.GetComponent<RectTransform>().localScale = respawnlaser[rand].GetComponent<RectTransform>().localScale;
	}

	IEnumerator molblaser()
	{
		for (int i = 0; i < node[index].lasermcount; i++)
		{
			Respawnlaser();
			// Waits one to four whole seconds between single lasers.
			yield return new WaitForSeconds(Random.Range(1, 5));
		}
		index++;
		laserresp.active = false;
		continuegame();
	}
	private void toothgame()
	{
		toothresp.active = true;
		Respawnteeth();

	}



	private void Respawnteeth()
	{

		for (int i = 0; i < respawnteeth.Length; i++)
		{
			GameObject clone = (GameObject)Instantiate(toothRef);
			clone.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
			clone.GetComponent<RectTransform>().localPosition = respawnteeth[i].GetComponent<RectTransform>().localPosition;
			clone.GetComponent<RectTransform>().localRotation = respawnteeth[i].GetComponent<RectTransform>().localRotation;
			clone.GetComponent<RectTransform>().sizeDelta = respawnteeth[i].GetComponent<RectTransform>().sizeDelta;
			clone.GetComponent<RectTransform>().localScale = respawnteeth[i].GetComponent<RectTransform>().localScale;
			// The collider takes the anchor's sizeDelta, so the hit area matches the drawn tooth.
			clone.GetComponent<BoxCollider2D>().size = respawnteeth[i].GetComponent<RectTransform>().sizeDelta;
			toothresp.active = false;
		}



	}

	private void Respawnplaform()
	{
		
		platformresp.active = true;
		platformresp1.active = true;
		GameObject clone = (GameObject)Instantiate(platformRef);
		clone.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
		clone.GetComponent<RectTransform>().localPosition = platformresp.GetComponent<RectTransform>().localPosition;
		clone.GetComponent<RectTransform>().localScale = platformresp.GetComponent<RectTransform>().localScale;

		GameObject clone1 = (GameObject)Instantiate(platformRef);
		clone1.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
		clone1.GetComponent<RectTransform>().localPosition = platformresp1.GetComponent<RectTransform>().localPosition;
		clone1.GetComponent<RectTransform>().localRotation = platformresp1.GetComponent<RectTransform>().localRotation;
		clone1.GetComponent<RectTransform>().localScale = platformresp1.GetComponent<RectTransform>().localScale;

	}

	private void clawgame()
	{
		clawsresp.active = true;

		StartCoroutine(molbclaws());

	}
	private void Respawnclaws()
	{
		int rand = Random.Range(0, 21);
		GameObject clone = (GameObject)Instantiate(clawsRef);
		clone.GetComponent<RectTransform>().SetParent(canvasforparent.transform);
		clone.GetComponent<RectTransform>().localPosition = respawnclaws[rand].GetComponent<RectTransform>().localPosition;
		clone.GetComponent<RectTransform>().localRotation = respawnclaws[rand].GetComponent<RectTransform>().localRotation;
		clone.GetComponent<RectTransform>().localScale = respawnclaws[rand].GetComponent<RectTransform>().localScale;
		clone.GetComponent<RectTransform>().sizeDelta = respawnclaws[rand].GetComponent<RectTransform>().sizeDelta;
	}

	IEnumerator molbclaws()
	{
		for (int i = 0; i < node[index].clawsmcount; i++)
		{
			// As with the balls, the bound is redrawn on each check: five claws always spawn, and
			// each further claw needs a higher draw, up to eight.
			for (int j = 0; j < Random.Range(5, 9); j++)
			{
				Respawnclaws();
			}
			yield return new WaitForSeconds(Random.Range(2, 6));
		}
		index++;
		clawsresp.active = false;
		continuegame();
	}
	private void heartgame()
	{
		heartt.active = true;
		// The heart stage ends after hearttime seconds, whether or not the heart is hit.
		Invoke("heartskip", node[index].hearttime);

	}
	private void heartskip()
	{

		if (index == node.Length - 1)
		{
			// Example: with ten nodes, index becomes 6 or 7, since the integer maximum is
			// excluded; node needs at least four entries for this to stay non-negative.
			index = Random.Range(node.Length - 4, node.Length - 2);
			continuegame();
		}
		else
		{
			index++;
			continuegame();
		}

	}





}
