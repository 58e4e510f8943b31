/*
 * Level controller for pause, weapon selection, restart and scene changes. Update reads P, Escape
 * and Tab. Pause and the weapon menu each disable the player's shooting and movement and change
 * Time.timeScale. The flags activepause, activewm and smactive keep the menus from overlapping,
 * and button handlers pick a weapon, resume, open settings or leave.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class levels : MonoBehaviour
{
    public GameObject pan;
    public GameObject sm;
    public GameObject mm;
    public GameObject wm;
    public GameObject anim;
    private int CurrentLevel = 1;
    private bool activepause = false;
    private bool activewm = false;
    private bool smactive = false;
    public GameObject player;
    private Ch_Shooting ch_s;
    private CH_movement ch_m;
    private GameObject gg;
    
    
    // Start is called before the first frame update
    void Start()
    {
        // Ch_Shooting may be missing, so every use of ch_s is null-checked; CH_movement is used
        // without a check.
        ch_s = player.GetComponent<Ch_Shooting>();
        ch_m = player.GetComponent<CH_movement>();
        // Removes the intro animation object 1.2 seconds after the level starts.
        Destroy(anim, 1.2f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Restart works in any state, including while paused, because RestartLevel resets the
            // time scale itself.
            RestartLevel();
        }
        // Escape is ignored while the weapon menu is open, and it cannot resume while the settings
        // submenu is shown.
        if (Input.GetKeyDown(KeyCode.Escape) && !activewm){
           if (!activepause)
           {
               pause();
           } else  if (activepause && !smactive){
               resume();
           }
        }
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Tab does nothing while paused.
            if (!activepause && !activewm)
            {
                wepmenu();
            } else if (!activepause && activewm){
                backwepmenu();
            }
        }
    }
    private void wepmenu()
    {
        activewm = true;
        wm.SetActive(true);
        if (ch_s != null)
        {
            ch_s.enabled = false;
        }
        ch_m.enabled = false;
        // Time slows to 1% rather than stopping.
        Time.timeScale = 0.01f;
    }
    private void backwepmenu()
    {
        activewm = false;
        wm.SetActive(false);
        if (ch_s != null)
        {
            ch_s.enabled = true;
        }
        ch_m.enabled = true;
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Each wepN button passes its slot number, 1 to 6, to gunchange and then closes the weapon
    /// menu.
    /// </summary>
    public void wep1()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(1);
        }
        backwepmenu();
    }
    public void wep2()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(2);
        }
        backwepmenu();
    }
    public void wep3()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(3);
        }
        backwepmenu();
    }
    public void wep4()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(4);
        }
        backwepmenu();
    }
    public void wep5()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(5);
        }
        backwepmenu();
    }
    public void wep6()
    {
        if (ch_s != null)
        {
            ch_s.gunchange(6);
        }
        backwepmenu();
    }
    
    private void pause()
    {
        pan.SetActive(true);
        if (ch_s != null)
        {
            ch_s.enabled = false;
        }
        ch_m.enabled = false;
        // A time scale of 0 freezes scaled time and physics until resume.
        Time.timeScale = 0f;
        activepause = true;
    }
    public void resume()
    {
        pan.SetActive(false);
        if (ch_s != null)
        {
            ch_s.enabled = true;
        }
        ch_m.enabled = true;
        Time.timeScale = 1f;
        activepause = false;
    }
    public void leavetomenu()
    {
        // Time.timeScale persists across scene loads, so it is reset to 1 before leaving.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
    public void RestartLevel()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void SettingsMenu()
    {
        // Sets smactive so Escape won't close the pause menu underneath the settings panel.
        smactive = true;
        mm.SetActive(false);
        sm.SetActive(true);
    }

    public void returnPauseMenu()
    {
        smactive = false;
        sm.SetActive(false);
        mm.SetActive(true);
    }
}
