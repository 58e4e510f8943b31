/*
 * Button handler that appends its label text to the shared answer text, plays a click and logs the
 * answer so far.
 */
using UnityEngine.UI;
using UnityEngine;

public class klac : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip audioClip;
    public Text answer;
    public Text txt;
    public void On_Click_Button()
    {
        answer.text += txt.text;
        audioSource.PlayOneShot(audioClip);
        Debug.Log(answer.text);
    }
}
