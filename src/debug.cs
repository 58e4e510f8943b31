/*
 * Debug panel: on Awake it lists every scene in the build settings with its build index and writes
 * a summary of scale, screen resolution, reference resolution and current scene. GoToScene loads
 * the scene whose name is typed into the input field, or shows "error" there for 0.7 s.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;


public class debug : MonoBehaviour
{

    private Scene scene;
    public TMP_Text sceny;
     public TMP_InputField input;
    private int lvl;
    public Text screenText;
    private void Awake()
    {

        scene = SceneManager.GetActiveScene();
        int n = SceneManager.sceneCountInBuildSettings;
        for (int i = 0; i < n; i++) {
            string s = Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            // sceneList starts null, and concatenating null with a string yields the string, so
            // the first line needs no special case.
            sceneList = sceneList + s;
            sceneList = sceneList + string.Format("  ({0})", i);
            sceneList = sceneList + "\n";
        }
        sceny.text = sceneList;
        lvl = scene.buildIndex;

        // Scale is the 960x540 reference size over the current screen resolution, e.g. 0.500 on a
        // 1920x1080 screen.
        m_heightScale = h / Screen.currentResolution.height;
        m_widthScale = w / Screen.currentResolution.width;

        int sr_w = Screen.currentResolution.width;
        int sr_h = Screen.currentResolution.height;
        screenText.text = string.Format
            (
                "размер окон не не всегда работает правильнo\n" +
                "Scale: {0:F3}x{1:F3}\n" +
                "Screen Resolution: {2}x{3}\n" +
                "Game Resolution: {4}x{5} (lvl1)\n" +
                "GPU: ~{6:F3} CPU: ~{7:F3}\n" +
                "Current Scene: {9} ({8})",

                m_widthScale, m_heightScale, sr_w, sr_h, w, h, m_gpuFrameTime, m_cpuFrameTime, lvl, SceneManager.GetActiveScene().name
            );
    }
    string sceneList;
    double m_gpuFrameTime;
    double m_cpuFrameTime;
      float h = 540f;
    float w = 960f;
    float m_widthScale = 1.0f;
    float m_heightScale = 1.0f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void GoToScene()
    {
        try
        {
            // LoadScene only logs a missing scene, so it is checked here to reach the catch.
            if (!Application.CanStreamedLevelBeLoaded(input.text)) throw new System.ArgumentException(input.text);
            SceneManager.LoadScene(input.text);
        }
        catch
        {
            input.text = "error";
            // Invoke finds the method by its name, so renaming clearInput stops the reset.
            Invoke("clearInput", 0.7f);
        }

    }
    private void clearInput()
    {
        input.text = "";
    }
}
