// Stand-in for Unity's UI, scene loading and event system (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.EventSystems). Nothing is drawn: a Graphic keeps the
// alpha its fades have reached, for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        float from = 1, to = 1, duration;
        double start;
        bool real;

        /// <summary>The alpha the last CrossFadeAlpha has reached by now.</summary>
        public float alpha => from + (to - from) * (duration <= 0 ? 1 : Mathf.Clamp01((float)(((real ? Time.realNow : Time.now) - start) / duration)));

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            from = this.alpha;
            to = alpha;
            this.duration = duration;
            real = ignoreTimeScale;
            start = real ? Time.realNow : Time.now;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public Image image;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene replaces the current one at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string sceneName) =>
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Taps never land on UI here: the host clicks buttons by name.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
