// Part of the Unity engine stand-in: Camera (real projection maths from the transform, field of view / orthographic size and the screen; Render draws nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredLighting = 2,
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
    }

    /// <summary>
    /// Looks down its transform's +Z. Viewport (0,0) is the bottom-left of its rect, (1,1) the top-right; screen
    /// points are pixels of the target texture or, without one, of Screen. Nothing is drawn.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        float m_Aspect = -1f;
        Matrix4x4? m_Projection;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling { get; set; } = true;
        public bool hdr { get; set; }
        /// <summary>
        /// Get and set hand over this very array, so editing the array read here changes the camera
        /// at once. Unity returns and takes a copy, so there an edited array must be assigned back.
        /// </summary>
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }

        public static Camera current { get; internal set; }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.LiveGameObjects())
                {
                    if (go.m_Tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                        if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) return cam;
                }
                return null;
            }
        }

        // ---- size ----

        Vector2 TargetSize => !IsNull(targetTexture) ? new Vector2(targetTexture.width, targetTexture.height) : new Vector2(Screen.width, Screen.height);

        public Rect pixelRect
        {
            get
            {
                Vector2 s = TargetSize;
                Rect r = rect;
                return new Rect(r.x * s.x, r.y * s.y, r.width * s.x, r.height * s.y);
            }
            set
            {
                Vector2 s = TargetSize;
                rect = new Rect(s.x > 0 ? value.x / s.x : 0f, s.y > 0 ? value.y / s.y : 0f, s.x > 0 ? value.width / s.x : 0f, s.y > 0 ? value.height / s.y : 0f);
            }
        }

        /// <summary>Width / height of the pixel rect unless set.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set => m_Aspect = value;
        }

        // ---- transforms ----

        Vector3 Position => transform != null ? transform.position : Vector3.zero;
        Quaternion Rotation => transform != null ? transform.rotation : Quaternion.identity;

        float HalfHeightAt(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        /// <summary>Viewport (x, y) and distance z along the view → world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z), hw = hh * aspect;
            var local = new Vector3((2f * position.x - 1f) * hw, (2f * position.y - 1f) * hh, position.z);
            return Position + Rotation * local;
        }

        /// <summary>World → viewport (x, y) and the distance z along the view.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(Rotation) * (position - Position);
            float hh = HalfHeightAt(local.z), hw = hh * aspect;
            if (Math.Abs(hh) < 1E-20f || Math.Abs(hw) < 1E-20f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        /// <summary>A ray from the near plane through the viewport point (along the view for an orthographic camera).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? Rotation * Vector3.forward : origin - Position;
            return new Ray(origin, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        // ---- rendering (nothing is drawn) ----

        public void Render()
        {
            // Only current is set and cleared. No OnPreCull, OnPreRender or OnPostRender messages
            // reach scripts, which Unity's manual Render would send.
            current = this;
            current = null;
        }

        /// <summary>
        /// Does nothing and keeps no state, unlike Unity, where later renders of this camera draw
        /// objects with the replacement shader chosen by the tag.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { }

        public void CopyFrom(Camera other)
        {
            if (IsNull(other)) return;
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            depth = other.depth;
            cullingMask = other.cullingMask;
            eventMask = other.eventMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            rect = other.rect;
            targetTexture = other.targetTexture;
            renderingPath = other.renderingPath;
            useOcclusionCulling = other.useOcclusionCulling;
            hdr = other.hdr;
            layerCullDistances = (float[])other.layerCullDistances.Clone();
            layerCullSpherical = other.layerCullSpherical;
            depthTextureMode = other.depthTextureMode;
            m_Aspect = other.m_Aspect;
            m_Projection = other.m_Projection;
            if (transform != null && other.transform != null)
            {
                transform.position = other.transform.position;
                transform.rotation = other.transform.rotation;
            }
        }

        internal override void OnInstantiated(Component original)
        {
            layerCullDistances = (float[])((Camera)original).layerCullDistances.Clone();
        }
    }
}
