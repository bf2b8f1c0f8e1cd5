// Stand-in for the Unity engine (not the engine itself): assets and the built-in components that the scripts use.
// There is no renderer and no speaker: AudioSource prints what it plays.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            Debug.Log("[sound] play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
        }

        public void Stop() { Debug.Log("[sound] stop " + (clip == null ? "nothing" : clip.name)); }

        public void PlayOneShot(AudioClip oneShot) { Debug.Log("[sound] play " + oneShot.name); }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();
        internal readonly Dictionary<string, Tuple<string, float>> mEvents = new Dictionary<string, Tuple<string, float>>();

        public void SetTrigger(string name) { Set(name, true); }
        public void SetBool(string name, bool value) { Set(name, value); }

        private void Set(string name, object value)
        {
            mParameters[name] = value;
            if (mEvents.ContainsKey(name)) Engine.StartCoroutine(this, Event(mEvents[name]));
        }

        private IEnumerator Event(Tuple<string, float> e)
        {
            yield return new WaitForSeconds(e.Item2);
            gameObject.SendMessage(e.Item1);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        private float mAlpha = 1f;
        public float alpha { get { return mAlpha; } set { mAlpha = Math.Clamp(value, 0f, 1f); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
