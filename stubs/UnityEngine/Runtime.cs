// Stand-in for Unity's runtime services: Time, Input, Debug, PlayerPrefs, audio, sprites, Animator, the
// inspector attributes, Handheld and Application. There is no screen, speaker or device here: sounds,
// vibration and quitting print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static bool s_PointerUp;

        /// <summary>True during the one frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);

        /// <summary>True during the one frame after the host released the pointer.</summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && s_PointerUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Kept in a plain file in the working folder, so that values last from one launch to the next.</summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values => s_Values ??= Load();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FileName, lines);
        }

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(FileName))
            {
                return values;
            }
            foreach (var line in File.ReadAllLines(FileName))
            {
                var parts = line.Split('\t', 3);
                if (parts.Length < 3)
                {
                    continue;
                }
                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture)
                    : (object)parts[2];
            }
            return values;
        }
    }

    /// <summary>A named clip with a length and no sound.</summary>
    public sealed class AudioClip : Object
    {
        public float length;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float spatialBlend = 1f;

        /// <summary>There is no speaker: an audible sound prints its clip's name.</summary>
        public void Play()
        {
            if (clip && volume * AudioListener.volume > 0f)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public sealed class ParticleSystem : Component { }

    /// <summary>A name and no pixels: the art is a blank placeholder.</summary>
    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public sealed class Camera : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    /// <summary>Plays the states that the scene's animation clips describe: a length and a method called at the end.</summary>
    public sealed class Animator : Behaviour
    {
        sealed class State
        {
            public float Length;
            public string EndEvent;
        }

        readonly Dictionary<string, State> m_States = new Dictionary<string, State>();
        string m_DefaultState;
        string m_PendingEvent;
        float m_EventTime;

        public string currentStateName { get; private set; }

        /// <summary>What a clip carries; the default state plays each time the object is enabled.</summary>
        public void AddState(string stateName, float length, string endEvent = null, bool isDefault = false)
        {
            m_States[stateName] = new State { Length = length, EndEvent = endEvent };
            if (isDefault)
            {
                m_DefaultState = stateName;
            }
        }

        public void Play(string stateName)
        {
            if (!Engine.IsLive(gameObject))
            {
                return;
            }
            currentStateName = stateName;
            m_States.TryGetValue(stateName, out var state);
            m_PendingEvent = state?.EndEvent;
            m_EventTime = Time.time + (state?.Length ?? 0f);
        }

        /// <summary>No state of this scene is played by hash: the animator keeps its state.</summary>
        public void Play(int stateNameHash) { }

        void OnEnable()
        {
            if (m_DefaultState != null)
            {
                Play(m_DefaultState);
            }
        }

        void Update()
        {
            if (m_PendingEvent != null && Time.time >= m_EventTime)
            {
                var method = m_PendingEvent;
                m_PendingEvent = null;
                Engine.SendToObject(gameObject, method);
            }
        }
    }

    public static class Handheld
    {
        /// <summary>There is no device: it prints a line.</summary>
        public static void Vibrate() => Console.WriteLine("[vibrate]");
    }

    public static class Application
    {
        /// <summary>Ends the host's loop.</summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.quit = true;
        }
    }
}
