// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button) and UnityEngine.SceneManagement, as far as the
// game's scripts use them. Nothing is drawn: the start prints the texts and sprite names.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public readonly CanvasRenderer canvasRenderer = new CanvasRenderer();

        public void SetNativeSize()
        {
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
    }

    /// <summary>A tap (Engine.Tap) calls the listeners while the button is active and interactable.</summary>
    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent
        {
            internal readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is replaced at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
