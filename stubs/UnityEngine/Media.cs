// A plain stand-in for the Unity engine: animators, sound, particles, sprites, the camera and the
// old GUI. Nothing is drawn or heard: sounds print "♪ <object name>", the rest keeps its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        readonly Dictionary<string, float> floats = new();
        /// <summary>Timed animation events a scene gives: at each time, the method is called on this object's scripts.</summary>
        public readonly List<(float time, string method)> events = new();
        float clock;
        int fired;
        bool stopped;

        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        /// <summary>
        /// The trigger stays set until ResetTrigger is called. In Unity, a transition that uses a
        /// trigger also clears it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
        /// <summary>Nothing is animated here, so a layer's weight has nothing to act on.</summary>
        public void SetLayerWeight(int layer, float weight) { }
        public void Stop() => stopped = true;

        internal void Advance()
        {
            if (!enabled || stopped || destroyed) return;
            clock += Time.deltaTime;
            while (fired < events.Count && events[fired].time <= clock && enabled && !stopped)
                Engine.Send(gameObject, events[fired++].method);
        }
    }

    public class Animation : Behaviour
    {
        public void Play() { }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        double started, played;

        public bool isPlaying => playing && clip != null && played + Engine.realtime - started < clip.length;
        /// <summary>
        /// This plays and prints even when the source or its object is disabled, where Unity
        /// refuses with a warning.
        /// </summary>
        public void Play()
        {
            Engine.Print("♪ " + name);
            playing = true;
            started = Engine.realtime;
            played = 0;
        }
        public void PlayOneShot(AudioClip oneShot) => Engine.Print("♪ " + name);
        public void Stop() => playing = false;
        public void Pause()
        {
            if (playing) played += Engine.realtime - started;
            playing = false;
        }
        public void UnPause()
        {
            playing = true;
            started = Engine.realtime;
        }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }

        internal float rate;
        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };
        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main takes only an enabled camera tagged MainCamera. This takes the
        /// camera on the object that FindWithTag returns, whether that camera is enabled or not.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    /// <summary>A movie with a placeholder duration; it stops by itself at its end.</summary>
    public class MovieTexture : Texture
    {
        public AudioClip audioClip;
        public float duration = 5;
        bool playing;
        double position, started;

        public bool isPlaying => playing && Played < duration;
        double Played => position + (playing ? Engine.realtime - started : 0);
        public void Play()
        {
            if (playing) return;
            playing = true;
            started = Engine.realtime;
        }
        public void Pause()
        {
            position = Played;
            playing = false;
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public enum EventType { Repaint }

    /// <summary>The stand-in sends OnGUI once a frame, as the repaint.</summary>
    public class Event
    {
        public static readonly Event current = new Event();
        public EventType type = EventType.Repaint;
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Rect pixelInset;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }
}
