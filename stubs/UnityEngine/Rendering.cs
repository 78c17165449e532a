// Stand-in for the Unity engine: camera, renderers, particles, animator and audio. Nothing is drawn or
// heard; what would show is kept as state that can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;

        public Material material => instance ??= new Material();

        internal override void Cloned() => instance = null;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }

        /// <summary>An index past the points is ignored, as Unity logs it instead of throwing.</summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index < points.Length) points[index] = position;
        }
        public Vector3 GetPosition(int index) => points[index];

        internal override void Cloned() => points = (Vector3[])points.Clone();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;

        internal override void Cloned() => parameters = new Dictionary<string, object>(parameters);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip last played; the stand-in's readable state of what would be heard.</summary>
        public AudioClip lastPlayedClip { get; private set; }

        public void PlayOneShot(AudioClip clip) => lastPlayedClip = clip;
    }
}
