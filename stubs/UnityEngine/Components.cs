// Stand-in for the Unity engine: animation, sound, sprites, particles and the camera. Animations
// are recorded only; an AudioSource prints what it plays (the speaker).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>
    /// Keeps its parameters. A trigger also sends the message of its name to the Animator's object,
    /// as a clip with one animation event of that name would.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            gameObject.SendMessage(name, null, SendMessageOptions.DontRequireReceiver);
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class Animation : Behaviour
    {
        public string played;

        public void Play() => played = "default";
        public void Play(string name) => played = name;
        public void Rewind(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("play " + clip?.name + " at " + volume.ToString("0.##") + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying && loop)
                Console.WriteLine("stop " + clip?.name);
            isPlaying = false;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Orthographic: 5 units up from the centre, 4:3.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5.0f;
        public float aspect = 4.0f / 3.0f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }
}
