/*
 * A timed laser in a minigame. Start aligns the beam with the player, plays a sound, fades the
 * beam in over about a second and schedules a fade-out at 3 seconds, after which the laser removes
 * itself. Touching the player while the beam is fully shown ends the minigame and shows the death
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class laserminigame : MonoBehaviour
{
    public GameObject laser;
    private molbplayer character;
    private bool deadly = false;
    private GameObject player;
    public AudioSource audios;
    public AudioClip clip;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        character = collider.GetComponent<molbplayer>();
        // deadly is true only between the end of the fade-in and the start of the fade-out, so the
        // laser kills only while fully shown.
        if (character && deadly)
        {
            GameObject mini_game = GameObject.FindGameObjectWithTag("minigamemolb");
            Destroy(mini_game); 
            GameObject object_with_tag_death = GameObject.FindGameObjectWithTag("death"); 
            // Stops the fade coroutines so this laser no longer changes or destroys itself after
            // the kill.
            StopAllCoroutines(); 
            object_with_tag_death.transform.Find("deathscreen").gameObject.SetActive(true);
        }
    }
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("molbplayer");
        movelaser();
        audios.PlayOneShot(clip);
        StartCoroutine(visible());
        Invoke("startinv", 3);
    }
    private void movelaser()
    {
        // localRotation.z is the quaternion's z component, not an angle. A value of 0 means no
        // turn about z, so the beam moves to the player's height. A positive value, such as about
        // 0.707 for 90 degrees, means a vertical beam that moves to the player's x. Negative
        // values leave the beam where it is.
        if (laser.GetComponent<RectTransform>().localRotation.z == 0)
        {
            laser.GetComponent<RectTransform>().localPosition = new Vector3(laser.GetComponent<RectTransform>().localPosition.x, laser.transform.parent.InverseTransformPoint(player.transform.position).y ,0);
        }
        if (laser.GetComponent<RectTransform>().localRotation.z > 0)
        {
            laser.GetComponent<RectTransform>().localPosition = new Vector3(laser.transform.parent.InverseTransformPoint(player.transform.position).x, laser.GetComponent<RectTransform>().localPosition.y ,0);
        }
    }
    void startinv()
    {
        StartCoroutine(invisible());

    }
    IEnumerator visible()
    {
        // Alpha climbs 0.05 per step with 0.05-second waits, about 19 steps, so the beam turns
        // deadly after roughly a second of scaled time.
        for (float i = 0.05f; i < 1; i+=0.05f)
        {
            var color = laser.GetComponent<Image>().color;
            color.a = i;
            laser.GetComponent<Image>().color = color;
            yield return new WaitForSeconds(0.05f);
        }
        deadly = true;
    }
    IEnumerator invisible()
    {
        deadly = false;
        for (float i = 1f; i > 0; i-=0.05f)
        {
            var color = laser.GetComponent<Image>().color;
            color.a = i;
            laser.GetComponent<Image>().color = color;
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }
    void Update()
    {
        
    }
}
