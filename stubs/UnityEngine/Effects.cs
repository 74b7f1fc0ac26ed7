// Part of the Unity engine stand-in: lights, particles, line/trail renderers, projectors and Animator (plain storage; nothing is simulated or drawn).
using System;

namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3,
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10f;
        public Texture cookie { get; set; }
    }

    /// <summary>Plain particle system: Play/Pause/Stop set the state, time runs while playing; no particles are made.</summary>
    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;
        float m_StartedAt;
        float m_Time;

        public float startLifetime { get; set; } = 5f;
        public float duration { get; set; } = 5f;
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        /// <summary>
        /// Always 0 here, since no particles are made; Unity returns the number of live particles.
        /// </summary>
        public int particleCount => 0;

        public float time
        {
            get => m_Playing && !m_Paused ? m_Time + (Time.time - m_StartedAt) * playbackSpeed : m_Time;
            set { m_Time = value; m_StartedAt = Time.time; }
        }

        ParticleSystem[] Targets(bool withChildren) =>
            withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) p.DoPlay(); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) p.DoPause(); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) p.DoStop(); }
        public void Clear() => Clear(true);
        /// <summary>
        /// Does nothing here; Unity removes the system's particles, and with withChildren those of
        /// its children too.
        /// </summary>
        public void Clear(bool withChildren) { }

        void DoPlay()
        {
            if (!m_Playing) m_Time = 0f;
            else if (m_Paused) m_Time = time;
            m_StartedAt = Time.time;
            m_Playing = true;
            m_Paused = false;
        }

        void DoPause()
        {
            if (!m_Playing || m_Paused) return;
            m_Time = time;
            m_Paused = true;
        }

        void DoStop()
        {
            m_Time = 0f;
            m_Playing = false;
            m_Paused = false;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public int positionCount => m_Positions.Length;

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => Array.Resize(ref m_Positions, Math.Max(0, count));

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) => index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;

        internal override void OnInstantiated(Component original) => m_Positions = (Vector3[])((LineRenderer)original).m_Positions.Clone();
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Does nothing here; Unity removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public sealed class Projector : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float aspectRatio { get; set; } = 1f;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public float orthographicSize { get; set; } = 10f;
        public float orthoGraphicSize { get => orthographicSize; set => orthographicSize = value; }
        public int ignoreLayers { get; set; }
        public Material material { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_NameHash;
        internal float m_NormalizedTime;
        internal float m_Length;

        public float length => m_Length;
        /// <summary>
        /// Always false here, and length is always 0; Unity reads both from the state's motion.
        /// </summary>
        public bool loop => false;
    }

    /// <summary>Mecanim stand-in: no controller is evaluated; Play records the state and time asked for.</summary>
    public sealed class Animator : Behaviour
    {
        int m_State;
        float m_NormalizedTime;

        public float speed { get; set; } = 1f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_NameHash = m_State, m_NormalizedTime = m_NormalizedTime, m_Length = 0f };

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        /// <summary>
        /// The name is hashed with string.GetHashCode here, not with Animator.StringToHash as in
        /// Unity, so a name and Unity's hash of it select different states.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName != null ? stateName.GetHashCode() : 0, layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);

        /// <summary>
        /// The layer is ignored here; with -1, Unity plays the first state matching the hash,
        /// otherwise it plays on that layer.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = stateNameHash;
            if (!float.IsNegativeInfinity(normalizedTime)) m_NormalizedTime = normalizedTime;
        }
    }
}
