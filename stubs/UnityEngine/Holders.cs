// Stand-in for the Unity engine (UnityEngine): audio, particles, animation, physics, meshes, renderers and canvases,
// written for this project. They are plain holders of what the code sets and calls: nothing sounds, moves or draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float volume = 1;
        public float pitch = 1;
        public float time;
        public int priority = 128;
        public bool isPlaying { get; private set; }

        // The clips played one-shot, in order.
        public readonly List<AudioClip> shots = new List<AudioClip>();

        public void Play() { isPlaying = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { shots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { shots.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get; set; } = new Material[0];
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool isVisible { get { return enabled; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetPositions(Vector3[] values)
        {
            for (int i = 0; i < values.Length && i < positions.Length; i++) positions[i] = values[i];
        }

        public int GetPositions(Vector3[] values)
        {
            int n = Math.Min(values.Length, positions.Length);
            Array.Copy(positions, values, n);
            return n;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
            colors = new Color[0];
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i < n.Length; i++) n[i] = Vector3.back;
            normals = n;
        }

        public void RecalculateBounds() { }
        public void MarkDynamic() { }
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

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public Canvas rootCanvas { get { return this; } }

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float depth { get; set; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }

        // The last state asked for by Play, and the triggers set since.
        public string currentState { get; private set; }
        public readonly List<string> triggers = new List<string>();

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = currentState, normalizedTime = 1, length = 1 }; }
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public void AddForce(Vector3 force) { velocity += force / mass; }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public void AddForce(Vector2 force) { velocity += force / mass; }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass; }
        public void AddForceAtPosition(Vector2 force, Vector2 position) { velocity += force / mass; }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { velocity += force / mass; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]>();

        public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); } }
        public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }
        public Vector2[] GetPath(int index) { return index < paths.Count ? paths[index] : new Vector2[0]; }

        public void SetPath(int index, Vector2[] points)
        {
            pathCount = Math.Max(pathCount, index + 1);
            paths[index] = points;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { this.constant = constantMin = constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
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
            public MinMaxCurve startSize { get { return system.m_startSize; } set { system.m_startSize = value; } }
            public MinMaxCurve startSpeed { get { return system.m_startSpeed; } set { system.m_startSpeed = value; } }
            public float duration { get { return system.m_duration; } set { system.m_duration = value; } }
            public bool loop { get { return system.m_loop; } set { system.m_loop = value; } }
            public bool playOnAwake { get { return system.m_playOnAwake; } set { system.m_playOnAwake = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.m_emission; } set { system.m_emission = value; } }
            public MinMaxCurve rateOverTime { get; set; }
        }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
            public float startLifetime;
            public Color32 startColor;
            public float startSize;
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 startColor { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
        }

        int m_maxParticles = 1000;
        MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        MinMaxCurve m_startLifetime = new MinMaxCurve(5);
        MinMaxCurve m_startSize = new MinMaxCurve(1);
        MinMaxCurve m_startSpeed = new MinMaxCurve(5);
        float m_duration = 5;
        bool m_loop = true;
        bool m_playOnAwake = true;
        bool m_emission = true;
        Particle[] particles = new Particle[0];

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public bool isEmitting { get { return isPlaying; } }
        public int particleCount { get { return particles.Length; } }
        public float time { get; set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { particles = new Particle[0]; }
        public void Clear(bool withChildren) { Clear(); }
        public void Simulate(float t) { time += t; }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) Add(new Particle { startLifetime = m_startLifetime.constant, remainingLifetime = m_startLifetime.constant, startColor = m_startColor.color });
        }

        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count; i++)
                Add(new Particle { position = emitParams.position, velocity = emitParams.velocity, startLifetime = m_startLifetime.constant, remainingLifetime = m_startLifetime.constant, startColor = m_startColor.color });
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

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
