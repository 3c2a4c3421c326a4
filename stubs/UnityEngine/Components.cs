// Stand-in for the Unity engine, not the engine: animation, audio, camera and rendering components
// that keep what is set on them and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public static int StringToHash(string name)
        {
            var hash = name.GetHashCode();
            Names[hash] = name;
            return hash;
        }

        public void SetBool(string name, bool value)
        {
            CheckDestroyed();
            _parameters[name] = value;
        }

        /// <summary>
        /// An id that StringToHash never returned throws KeyNotFoundException here, whereas Unity
        /// does not throw.
        /// </summary>
        public void SetBool(int id, bool value)
        {
            SetBool(Names[id], value);
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value;
        }
    }

    public struct AnimatorClipInfo
    {
        public float weight;
    }

    public class AnimationEvent
    {
        public AnimatorClipInfo animatorClipInfo;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying, which stays true until Stop; in Unity it turns false when a
        /// non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture2D : Object
    {
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
