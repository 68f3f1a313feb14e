// Stand-in for Unity's Animator, ParticleSystem, audio, Mesh, SkinnedMeshRenderer and Projector: state holders, nothing is rendered or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    // Parameters only; the host's controller plays the states.
    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();

        public bool GetBool(string name) => GetInteger(name) != 0;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// Here a trigger stays set until ResetTrigger; in Unity the animator clears it once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
    }

    public class ParticleSystem : Behaviour
    {
        public bool loop = true;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // clip is the last clip played; it plays for its length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end;

        public bool isPlaying => Time.time < end;

        public void PlayOneShot(AudioClip c)
        {
            clip = c;
            end = Time.time + c.length;
        }

        public void Stop() => end = 0;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Mesh : Object { }

    public enum SkinQuality { Auto }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
        public Transform[] bones;
        public SkinQuality quality;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize;
    }
}
