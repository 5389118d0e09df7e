// Stand-in for Unity's UI (Text, Image, Slider, Button), its events, the event system and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in m_Listeners.ToArray())
            {
                listener();
            }
        }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.m_Listeners = new List<UnityAction>(m_Listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public sealed class Slider : Behaviour
    {
        float m_Value;

        public float maxValue = 1f;

        /// <summary>Held between 0 and maxValue.</summary>
        public float value { get => m_Value; set => m_Value = Math.Clamp(value, 0f, maxValue); }
    }

    public sealed class Button : Behaviour
    {
        public sealed class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public sealed class EventSystem
    {
        public static readonly EventSystem current = new EventSystem();

        /// <summary>The button that the host clicked last.</summary>
        public GameObject currentSelectedGameObject;
    }

    /// <summary>Where the host's pointer presses and releases go.</summary>
    public sealed class EventTrigger : Behaviour
    {
        public Events.UnityEvent pointerDown = new Events.UnityEvent();
        public Events.UnityEvent pointerUp = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Destroys what DontDestroyOnLoad does not keep and builds the scene again with the host's builder.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.s_ActiveScene };
    }
}
