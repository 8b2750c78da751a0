// Stand-in for the game engine's plain parts (UnityEngine): time, input, logging, prefs,
// resources, scenes, application, physics bodies with no simulation, renderers, cameras,
// animators that record their calls, WWW over HttpClient, ads and the social platform.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Each frame counts as a fixed 0.02 s scaled by timeScale; in Unity deltaTime is the
        /// measured length of the last frame, and fixedDeltaTime can be set.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time => (float)_time;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        internal static readonly List<KeyCode> _pending = new List<KeyCode>();
        internal static readonly List<KeyCode> _up = new List<KeyCode>();
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write("[Log] ", message);
        public static void LogWarning(object message) => EngineHost.Write("[Warning] ", message);
        public static void LogError(object message) => EngineHost.Write("[Error] ", message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory and are lost when it ends; Unity keeps
        /// PlayerPrefs in persistent storage between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static int GetInt(string key) => _values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => _values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => _values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost._resources.TryGetValue(path, out Object o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Unknown = 43 }

    public static class Application
    {
        public static string identifier => Environment.GetEnvironmentVariable("APP_ID") ?? "com.example.game";
        public static string version => "1.0";
        /// <summary>
        /// Fixed to Android, and the language to English, whatever the machine; Unity reports the
        /// platform actually running and the device's language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Only logs the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            // Unity ends the player here; in this stub the call returns and the caller keeps
            // running.
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void MovePosition(Vector3 position) => transform.position = position;
        /// <summary>
        /// Adds the force straight to velocity, ignoring mass and time step; Unity's default
        /// ForceMode.Force applies force times the fixed time step divided by mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { this.text = text; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine._objects.ToArray())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        float _alpha = 1f;
        /// <summary>Kept between 0 and 1.</summary>
        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
    }

    public class Canvas : Behaviour { }

    public class AudioListener : Behaviour
    {
        internal static float _volume = 1f;
        /// <summary>A change is logged, as the vibration stand-in logs its requests.</summary>
        public static float volume { get { return _volume; } set { if (_volume != value) Debug.Log("AudioListener volume " + value); _volume = value; } }
    }

    /// <summary>Records what it was given, as "SetTrigger X", "SetInteger X 1" and "Play X".</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> calls = new List<string>();
        public void SetTrigger(string name) => calls.Add("SetTrigger " + name);
        public void SetInteger(string name, int value) => calls.Add("SetInteger " + name + " " + value);
        public void Play(string stateName) => calls.Add("Play " + stateName);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point is taken as the world x and y.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Always returns true and ignores cam; Unity projects through the camera onto the
            // rectangle's plane and returns false when that misses.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent _content = new MultipartFormDataContent();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            _content.Add(part, fieldName, fileName);
        }
    }

    /// <summary>
    /// A real HTTP request, finished inside the constructor. It goes to the server that SERVER_URL
    /// names, with the path and query of the address given.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone => true;
        public override bool keepWaiting => false;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:18080";
            int hostStart = url.IndexOf("://", StringComparison.Ordinal);
            int pathStart = url.IndexOf('/', hostStart < 0 ? 0 : hostStart + 3);
            string target = server.TrimEnd('/') + (pathStart < 0 ? "/" : url.Substring(pathStart));
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (form != null) request.Content = form._content;
                // Send blocks until the response or the timeout, so the constructor returns with
                // text and error already set; Unity's WWW starts the download and finishes later,
                // with isDone false meanwhile.
                using (HttpResponseMessage response = _client.Send(request))
                {
                    text = response.Content.ReadAsStringAsync().Result;
                    if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
        public void Dispose() { }
    }

    public static class Social
    {
        static SocialPlatforms.ISocialPlatform _active;
        public static SocialPlatforms.ISocialPlatform Active { get { return _active ?? (_active = new SocialPlatforms.Local()); } set { _active = value; } }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
    }

    /// <summary>The engine's own platform: nobody is signed in.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        public void ShowAchievementsUI() => Debug.Log("Achievements UI (local)");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine._activeScene };
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Always ready; a shown ad finishes at once.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show(ShowOptions options)
        {
            Debug.Log("Advertisement shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
