/*
 * Drives the main menu, the settings menu, the first-launch reset and the settings screen through
 * scripted scenes and frame steps. It checks scene switches, panel visibility, saved preferences
 * and applied effects. The first test registers scenes whose builders store the created menu
 * components in locals, so later assertions can reach them after each load. The second test relies
 * on preferences written by the reset component being read back by the settings component.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Host
{
    [Fact]
    public void MainMenuButtonsSwapPanelsLoadScenesAndQuit()
    {
        MAIN_MENU menu = null;
        setmenu back = null;
        // menu stays null until this builder runs on the MainMenu load below, so it is only used
        // after the frame steps.
        Engine.AddScene("MainMenu", () =>
        {
            menu = New<MAIN_MENU>("menu");
            menu.mainmenu = Obj("main");
            menu.levelsmenu = Obj("levels");
        });
        Engine.AddScene("1", () => { });
        Engine.AddScene("Settings", () => back = New<setmenu>());
        SceneManager.LoadScene("MainMenu");
        Engine.Step(2);
        // The panels are kept in locals because menu itself is destroyed when its scene is
        // replaced later on.
        GameObject main = menu.mainmenu, list = menu.levelsmenu;
        Assert.False(list.activeSelf);

        menu.Levels();
        Assert.True(list.activeSelf && !main.activeSelf);
        menu.returnfromlevelsmenu();
        Assert.True(main.activeSelf && !list.activeSelf);

        menu.exit();
        Assert.True(Engine.QuitRequested);

        menu.Play();
        Engine.Step();
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        // Unity's overloaded bool conversion makes a destroyed component compare false, so this
        // checks that the menu went away with the MainMenu scene.
        Assert.False(menu);

        // The builder runs again on this reload and reassigns menu, so menu now refers to the new
        // instance.
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        menu.settings();
        Engine.Step();
        Assert.Equal("Settings", SceneManager.GetActiveScene().name);

        // back was stored by the Settings scene builder, so this tomenu call belongs to the
        // freshly loaded settings menu.
        back.tomenu();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsShowSavedDefaultsAndApplyChanges()
    {
        // The first reset runs on empty preferences and writes the defaults, and the second must
        // keep the saved 0.7.
        New<Reset>();
        Engine.Step();
        Assert.Equal(9999, PlayerPrefs.GetInt("FirstLaunch"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
        PlayerPrefs.SetFloat("MusicVolume", 0.7f);
        New<Reset>();
        Engine.Step();
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("MusicVolume"));
        // Putting 0.5 back keeps the expected slider value below in line with the default.
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);

        var profile = new VolumeProfile();
        Bloom bloom = profile.Add<Bloom>();
        FilmGrain grain = profile.Add<FilmGrain>();
        Vignette vignette = profile.Add<Vignette>();
        MotionBlur blur = profile.Add<MotionBlur>();
        var mixer = new AudioMixer();
        var s = New<Settings>("settings");
        s.profile = profile;
        s.audioController = mixer;
        s.musicSlider = New<Slider>();
        s.FXSlider = New<Slider>();
        s.BloomToggle = New<Toggle>();
        s.BlurToggle = New<Toggle>();
        s.GrainToggle = New<Toggle>();
        s.VignetteToggle = New<Toggle>();
        s.m_value = Label().gameObject;
        s.ef_value = Label().gameObject;
        Engine.Step();

        Assert.Equal(0.5f, s.musicSlider.value);
        Assert.Equal(1f, s.FXSlider.value);
        // Toggles and effects are inverted: bloom's toggle is off while bloom is active, and the
        // other toggles are on while their effects are inactive.
        Assert.False(s.BloomToggle.isOn);
        Assert.True(bloom.active);
        Assert.True(s.BlurToggle.isOn && s.GrainToggle.isOn && s.VignetteToggle.isOn);
        Assert.False(blur.active || grain.active || vignette.active);
        mixer.GetFloat("MusicVol", out float music);
        // Expected mixer value: Log10(0.5) is about -0.301, times 30 gives about -9.03, plus 0.01
        // gives about -9.02.
        Assert.Equal(Mathf.Log10(0.5f) * 30 + 0.01f, music);

        s.musicSlider.value = 0.8f;
        s.SetMusicVolume();
        // The label shows the slider value as a whole percent, so 0.8 gives 80%.
        Assert.Equal("80%", s.m_value.GetComponent<Text>().text);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVolume"));
        mixer.GetFloat("MusicVol", out music);
        Assert.Equal(Mathf.Log10(0.8f) * 30 + 0.01f, music);

        s.GrainToggle.isOn = false;
        s.SetGrain();
        // Turning the grain toggle off activates grain and stores 1, which keeps the inverted
        // mapping.
        Assert.True(grain.active);
        Assert.Equal(1, PlayerPrefs.GetInt("GrainActivated"));
    }
}
