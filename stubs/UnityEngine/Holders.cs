// Stand-in for the Unity engine (UnityEngine): audio, particles, animation, physics, meshes, renderers and canvases,
// written for this project. They are plain holders of what the code sets and calls: nothing sounds, moves or draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the values game code sets on engine components, and the few methods with an effect
    /// change only those values. For example, AudioSource.Play marks the source as playing only
    /// when it has a clip, and ParticleSystem.Emit appends particles until maxParticles is reached.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] values)
        {
            for (int i = 0; i < values.Length && i < positions.Length; i++) positions[i] = values[i];
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh mesh
        {
            get
            {
                if (m_mesh == null) m_mesh = new Mesh();
                return m_mesh;
            }
            set { m_mesh = value; }
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { }
    }

    public enum ForceMode2D { Impulse }
    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public void AddForce(Vector2 force) { }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]>();

        /// <summary>
        /// No path is ever stored here, so every index gives an empty array, where a Unity collider
        /// gives the points of its shape.
        /// </summary>
        public Vector2[] GetPath(int index) { return index < paths.Count ? paths[index] : new Vector2[0]; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // Settings live on the system, as in Unity, so the module is a handle onto them.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles { get { return system.m_maxParticles; } set { system.m_maxParticles = value; } }
            public MinMaxGradient startColor { get { return system.m_startColor; } set { system.m_startColor = value; } }
            public MinMaxCurve startLifetime { get { return system.m_startLifetime; } set { system.m_startLifetime = value; } }
        }

        public struct Particle
        {
            public Vector3 position;
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        int m_maxParticles = 1000;
        MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        MinMaxCurve m_startLifetime = new MinMaxCurve(5);
        Particle[] particles = new Particle[0];

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { }
        public void Stop() { }

        public void Emit(int count)
        {
            // Particles here never age or die, so the list only grows, up to maxParticles. In
            // Unity, particles expire after startLifetime.
            for (int i = 0; i < count; i++) Add(new Particle());
        }

        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count; i++)
                Add(new Particle { position = emitParams.position });
        }

        void Add(Particle p)
        {
            if (particles.Length >= m_maxParticles) return;
            Array.Resize(ref particles, particles.Length + 1);
            particles[particles.Length - 1] = p;
        }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Length);
            Array.Copy(particles, into, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            particles = new Particle[Math.Min(size, from.Length)];
            Array.Copy(from, particles, particles.Length);
        }
    }
}
