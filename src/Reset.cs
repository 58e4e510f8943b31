/*
 * Writes default effect flags and volumes to PlayerPrefs when FirstLaunch reads 0, which GetInt
 * returns for a missing key; resetSettings stores a nonzero FirstLaunch, so later starts skip it.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
   private void Start()
   {  
        if (PlayerPrefs.GetInt("FirstLaunch") == 0) {
        resetSettings();
        }
   }

   private void Update()
   {}

   //setting preferences
    public void resetSettings()
    {
        PlayerPrefs.SetInt("FirstLaunch", 9999);
        PlayerPrefs.SetInt("VingetteActivated", 0);
        PlayerPrefs.SetInt("GrainActivated", 0);
        PlayerPrefs.SetInt("MotionBlurActivated", 0);
        PlayerPrefs.SetInt("BloomActivated", 1);
        PlayerPrefs.SetFloat("EffectsVolume", 1f);
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
    }
}
