/*
 * Reads saved volumes and post-processing flags from PlayerPrefs on start, sets the sliders and
 * toggles to match, then applies the flags to the URP VolumeProfile and the volumes to the
 * AudioMixer. The public Set methods read the current slider or toggle value, write it back to
 * PlayerPrefs and apply it at once. Each effect method looks up its override in the shared profile
 * with TryGet before switching it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    public float FX_vol = 1f;
    public float Music_vol = 1f;
    private int BloomFx, GrainFx, MtnBlrFx, VignetteFx;
    public GameObject m_value;
    public GameObject ef_value;
    public Slider musicSlider;
    public Slider FXSlider;
    public Toggle BloomToggle;
    public Toggle BlurToggle;
    public Toggle GrainToggle;
    public Toggle VignetteToggle;
    public AudioMixer audioController;
    public VolumeProfile profile;
    private Bloom bloom_value;
    private FilmGrain grain;
    private Vignette vignette;
    private MotionBlur blur;


    private void Start()
    {
        //glag for gettin prefs
        Music_vol = PlayerPrefs.GetFloat("MusicVolume");
        FX_vol = PlayerPrefs.GetFloat("EffectsVolume");
        BloomFx = PlayerPrefs.GetInt("BloomActivated");
        MtnBlrFx = PlayerPrefs.GetInt("MotionBlurActivated");
        GrainFx = PlayerPrefs.GetInt("GrainActivated");
        VignetteFx = PlayerPrefs.GetInt("VingetteActivated");
        //crutch to a not calibrated settings bug
        if (Music_vol == 0 & FX_vol == 0)
        {
            FX_vol = 1f;
            Music_vol = 1f;
        }

        //sliders' position at the begin
        musicSlider.value = Music_vol;
        FXSlider.value = FX_vol;

        //toggle the switches' position at the begin
        BloomToggle.isOn = (BloomFx == 1) ? false : true;
        BlurToggle.isOn = (MtnBlrFx == 1) ? false : true;
        GrainToggle.isOn = (GrainFx == 1) ? false : true;
        VignetteToggle.isOn = (VignetteFx == 1) ? false : true;

        //calling functions
        SetBloom();
        SetBlur();
        SetVignette();
        SetGrain();

        //applying volumes to the mixer
        audioController.SetFloat("MusicVol", Mathf.Log10(Music_vol) * 30 + 0.01f);
        audioController.SetFloat("FXVol", Mathf.Log10(FX_vol) * 30 + 0.01f);

    }

    private void Update()
    {
        
    }


    public void SetMusicVolume()
    {
        Music_vol = musicSlider.value;
        // The factor 100.1 lifts a float just below a whole percent before truncation: 0.29 gives
        // 29.03 and shows 29%, and 0.5 shows 50%.
        m_value.GetComponent<Text>().text = string.Format("{0}%", (int)(Music_vol * 100.1f));
        PlayerPrefs.SetFloat("MusicVolume", Music_vol);
        audioController.SetFloat("MusicVol", Mathf.Log10(Music_vol) * 30 + 0.01f);
    }

    public void SetFxVolume()
    {
        FX_vol = FXSlider.value;
        ef_value.GetComponent<Text>().text = string.Format("{0}%", (int)(FX_vol * 100.1f));
        PlayerPrefs.SetFloat("EffectsVolume", FX_vol);
        audioController.SetFloat("FXVol", Mathf.Log10(FX_vol) * 30 + 0.01f);
    }

    public void SetBloom()
    {
        // TryGet fills bloom_value with the Bloom override in the profile; setting active switches
        // it for every volume that uses this profile.
        profile.TryGet(out bloom_value);
        if (BloomToggle.isOn)
        {
            bloom_value.active = false;
            PlayerPrefs.SetInt("BloomActivated", 0);
        }
        else
        {
            bloom_value.active = true;
            PlayerPrefs.SetInt("BloomActivated", 1);
        }
    }

    public void SetBlur()
    {
        profile.TryGet(out blur);
        if (BlurToggle.isOn)
        {
            blur.active = false;
            PlayerPrefs.SetInt("MotionBlurActivated", 0);
        }
        else
        {
            blur.active = true;
            PlayerPrefs.SetInt("MotionBlurActivated", 1);
        }
    }

    public void SetVignette()
    {
        profile.TryGet(out vignette);
        if (VignetteToggle.isOn)
        {
            vignette.active = false;
            PlayerPrefs.SetInt("VingetteActivated", 0);
        }
        else
        {
            vignette.active = true;
            PlayerPrefs.SetInt("VingetteActivated", 1);
        }
    }

    public void SetGrain()
    {
        profile.TryGet(out grain);
        if (GrainToggle.isOn)
        {
            grain.active = false;
            PlayerPrefs.SetInt("GrainActivated", 0);
        }
        else
        {
            grain.active = true;
            PlayerPrefs.SetInt("GrainActivated", 1);
        }
    }
}
