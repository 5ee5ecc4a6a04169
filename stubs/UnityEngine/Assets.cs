// Stand-in for the Unity engine (not the engine itself): assets and built-in components as data the
// scripts set and read, and a host can show. Nothing is rendered, simulated or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, where Shader.Find gives null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }

        public Collision(GameObject other) { gameObject = other; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f;
        public bool mute;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any parameter name is stored here, unlike Unity's Animator, which logs a warning when
        /// its controller has no such parameter.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
    }
}
