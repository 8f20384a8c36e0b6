// Stand-in for the UnityEngine parts that the game's scripts only set: AudioSource, ParticleEmitter,
// Animation, GUITexture, GUIText and Texture2D. They keep plain fields that the host can show;
// AudioSource.Play prints "sound <object name>".
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void Play() => Engine.Out.WriteLine("sound " + name);
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public enum WrapMode { Loop = 2, ClampForever = 8 }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public string playing;
        readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

        public void AddClip(string name) => clips[name] = new AnimationState();
        public AnimationState this[string name] => clips.TryGetValue(name, out var state) ? state : null;
        public void CrossFade(string animation, float fadeLength = 0.3f) => playing = animation;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Texture2D texture;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    // A blank placeholder picture with a name.
    public class Texture2D : Object
    {
        public Texture2D(string name) { this.name = name; }
    }
}
