// Stand-in for Unity (not Unity's code): rendering, sound, animation, camera and UI parts kept as plain records
// that the host can read; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Nothing is played or recorded here, whereas Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>The last state played, for the host to read.</summary>
        public string lastPlayed { get; private set; }
        /// <summary>Triggers set, for the host to read.</summary>
        public List<string> triggers { get; } = new List<string>();
        public void Play(string stateName) => lastPlayed = stateName;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        Color color = Color.white;
        float overTime, overDistance;
        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };

        public struct MainModule
        {
            internal ParticleSystem ps;
            public Color startColor { get => ps.color; set => ps.color = value; }
        }
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public float rateOverTime { get => ps.overTime; set => ps.overTime = value; }
            public float rateOverDistance { get => ps.overDistance; set => ps.overDistance = value; }
        }
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The size is fixed at 5 here, while Unity's orthographicSize can be set.
        /// </summary>
        const float orthographicSize = 5;
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfHeight => orthographicSize;
        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The camera's rotation is ignored here, while Unity's conversions use it.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2,
                (p.y - c.y) / HalfHeight * Screen.height / 2 + Screen.height / 2, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * HalfHeight, c.z + s.z);
        }
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (Action a in listeners.ToList()) a(); }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and accepted here, and GetFloat fails for names never set; Unity's
        /// mixer works only with exposed parameters, returning false for other names.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent
    {
        public bool active = true;
    }

    public class VolumeProfile : Object
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();
        public T Add<T>() where T : VolumeComponent, new()
        {
            var c = new T();
            components.Add(c);
            return c;
        }
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Bloom : VolumeComponent { }
    public class FilmGrain : VolumeComponent { }
    public class Vignette : VolumeComponent { }
    public class MotionBlur : VolumeComponent { }
    public class Light2D : Behaviour { }
}

namespace Cinemachine.Utility
{
    /// <summary>pereulki.cs imports this namespace and uses nothing from it.</summary>
    public static class Namespace { }
}
