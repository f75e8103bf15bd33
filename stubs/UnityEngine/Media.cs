// Stand-in for Unity (UnityEngine), not Unity itself: seeing, animation and sound. Nothing is drawn
// or heard; what a player would notice is logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Visible while its object's position is inside the main camera's view.</summary>
    public class Renderer : Behaviour
    {
        public Material material = new Material();
        public bool isVisible { get; internal set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        internal bool Sees(Vector3 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    /// <summary>
    /// Plays no clips: it logs each trigger, and sends the message that the scene names for a
    /// trigger's clip (or, under "", for the clip that plays when the object shows) at its end.
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<string, (string message, float time, bool loop)> clips = new Dictionary<string, (string, float, bool)>();
        (string message, float time, bool loop)? playing;
        float elapsed;
        RuntimeAnimatorController controller;
        public AnimatorUpdateMode updateMode;

        /// <summary>A swapped controller starts again from its entry: the playing clip stops until the next trigger.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; playing = null; }
        }

        /// <summary>FNV-1a, so the hash is the same in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name)
                h = (h ^ ch) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }

        public void SetTrigger(string name)
        {
            Debug.Log(gameObject.name + ": " + name);
            playing = clips.TryGetValue(name, out var clip) ? clip : null;
            elapsed = 0;
        }

        public void SetTrigger(int id) => SetTrigger(names.TryGetValue(id, out var n) ? n : id.ToString());

        public Animator Clip(string trigger, string message, float time, bool loop = false)
        {
            clips[trigger] = (message, time, loop);
            return this;
        }

        void OnEnable()
        {
            playing = clips.TryGetValue("", out var clip) ? clip : null;
            elapsed = 0;
        }

        void Update()
        {
            if (playing == null)
                return;
            var clip = playing.Value;
            elapsed += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < clip.time - 1e-4f)
                return;
            elapsed -= clip.time;
            if (!clip.loop)
                playing = null;
            gameObject.SendMessage(clip.message, null);
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name);

        /// <summary>One-shots are over as soon as they are logged, so nothing is left to stop.</summary>
        public void Stop() { }
    }
}
