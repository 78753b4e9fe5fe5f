// Part of the stand-in for the Unity engine: animation state, audio and assets (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the parameters set on it, so they can be read back.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
    }

    /// <summary>Plays clips silently: keeps the clip and settings it is given.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>A sound asset (blank here).</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>An image asset (blank here).</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A text asset, such as a data table.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
