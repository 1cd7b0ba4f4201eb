// A plain stand-in for Unity's animator, audio, camera, renderer, input, time, application and
// scene manager, and for TextMeshPro's text; written from what the scripts call, not Unity's or TextMeshPro's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        E, Space, Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition = new Vector3(960, 540);

        public static bool GetKeyDown(KeyCode key) => Engine._down.Contains(key.ToString());

        public static bool GetMouseButtonDown(int button) => Engine._down.Contains("Mouse" + button);

        // -1, 0 or 1 from the held keys
        public static float GetAxisRaw(string axis)
        {
            string[] keys = axis == "Horizontal" ? new[] { "A", "LeftArrow", "D", "RightArrow" } : new[] { "S", "DownArrow", "W", "UpArrow" };
            return (Engine.Held.Overlaps(keys.Skip(2)) ? 1 : 0) - (Engine.Held.Overlaps(keys.Take(2)) ? 1 : 0);
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 seconds in this stub, unlike Unity, where it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount;
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public struct AnimatorStateInfo
    {
        internal string _name;

        public bool IsName(string name) => _name == name;
    }

    // no controller assets exist: parameters are stored, and only Play changes the state
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        string _state = "";
        public float speed = 1;

        public void SetBool(string name, bool value) => _parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// A trigger stays set here until ResetTrigger; Unity clears it when a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void Play(string stateName) => _state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { _name = _state };
    }

    public class AudioClip : Object
    {
    }

    // keeps what it played, for the screen to print
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void Play() => Played.Add(clip);
        public void PlayOneShot(AudioClip clip) => Played.Add(clip);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Disabled cameras count in this stub; Unity's Camera.main returns only an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        // for a 1920 x 1080 screen
        public Vector3 ScreenToWorldPoint(Vector3 pixel)
        {
            Vector3 p = transform.position;
            float unit = 2 * orthographicSize / 1080;
            return new Vector3(p.x + (pixel.x - 960) * unit, p.y + (pixel.y - 540) * unit, p.z + pixel.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => Engine._pendingLoad = sceneBuildIndex;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
