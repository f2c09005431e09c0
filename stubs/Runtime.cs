// Stand-in for Unity's runtime services (Time, PlayerPrefs, Input, Debug, Application, Handheld, WaitForSeconds,
// WWW) and its built-in components, as far as the game's scripts use them. No device, browser or renderer
// is here: what they would do is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.realtime;
    }

    /// <summary>Kept in the file "prefs" in Engine.DataFolder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Engine.DataFolder, "prefs");

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Engine.DataFolder);
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum TouchPhase { Began, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Touches and keys hold for the frame they happen in.</summary>
    public static class Input
    {
        public static int touchCount => Engine.touches.Count;
        public static Touch[] touches => Engine.touches.ToArray();
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    /// <summary>Appends to Player.log in Engine.DataFolder, as the player does; nothing reaches the screen.</summary>
    public static class Debug
    {
        public static void Log(object message)
            => File.AppendAllText(Path.Combine(Engine.DataFolder, "Player.log"), message + Environment.NewLine);

        /// <summary>
        /// Writes the same line as Log with no error marking, unlike Unity, which logs it as an
        /// error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("(browser opens " + url + ")");
        public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadScene(name);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("(the phone vibrates)");
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// False by default here; Unity starts it at true.
        /// </summary>
        public bool allowSceneActivation { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>A real GET through HttpClient.DefaultProxy; error is null on a 2xx answer.</summary>
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url) => request = Get(url);

        static async Task<string> Get(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var answer = await client.GetAsync(url);
                return answer.IsSuccessStatusCode ? null : $"{(int)answer.StatusCode} {answer.ReasonPhrase}";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        internal void Wait() => request.Wait();
        public string error => request.Result;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing: no trigger is set, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public bool mute;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
        /// <summary>
        /// Sets isPlaying for good, even with no clip; in Unity it is false without a clip and
        /// turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>Holds a UI graphic's alpha; a cross-fade moves it to the target over the time given.</summary>
    public class CanvasRenderer
    {
        float from = 1, to = 1, duration;
        double start;
        bool unscaled;

        double Now => unscaled ? Engine.realtime : Engine.time;

        public void SetAlpha(float alpha) => from = to = alpha;

        public float GetAlpha() => duration <= 0 ? to : from + (to - from) * (float)Math.Clamp((Now - start) / duration, 0, 1);

        internal void Fade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            unscaled = ignoreTimeScale;
            (to, duration, start) = (alpha, seconds, Now);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by the scripts' usings only.</summary>
    static class Unused
    {
    }
}
