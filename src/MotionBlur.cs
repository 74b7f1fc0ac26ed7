/*
 * Blends the camera image with a history of earlier frames, in one of two modes. In FullScreen
 * mode, material pass 1 writes each frame's source into an accumulation texture. An optional
 * ping-pong blur follows, the result is copied into prev, and pass 2 composites the frame. In
 * ObjectGhost mode, a hidden second camera renders only the user layer into a velocity texture,
 * which takes the source's place in that chain, and pass 3 composites. Temporaries are acquired in
 * InitTexture and returned in ReleaseTexture on enable, disable and destroy, and per-frame work
 * runs only while IsObjectMoving reports true.
 */
using System;
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public Material motionBlurMaterial;
    /// <summary>
    /// Created only in ObjectGhost mode during Awake; it renders into velocity at one depth step
    /// below this camera.
    /// </summary>
    private Camera velocityCamera;
    private RenderTexture accumulation;
    private RenderTexture velocity;
    /// <summary>
    /// Holds a copy of accumulation after each update; it is bound to the material as _PreviousTex.
    /// </summary>
    private RenderTexture prev;
    /// <summary>
    /// Ping-pong target for the extra blur; allocated only when needBlur is set and
    /// extraBlurIterations is positive at the time InitTexture runs.
    /// </summary>
    private RenderTexture blur;
    /// <summary>
    /// Set on every enable; the next calculateMotionBlur call seeds the history textures instead of
    /// updating them, then clears the flag.
    /// </summary>
    private bool initTex;
    /// <summary>
    /// True only in FullScreen mode, as set by InitCommon, so ObjectGhost never runs the extra
    /// blur.
    /// </summary>
    private bool needBlur;
    public MotionBlur.MotionBlurType mode = MotionBlur.MotionBlurType.ObjectGhost;
    public float motionBlurAmount = 0.5f;
    public int extraBlurIterations = 2;
    public float extraBlurSpread = 1f;
    public float intensity = 4f;
    /// <summary>
    /// Scales the normalized screen shift that OnPreRender passes to the material.
    /// </summary>
    public int interval = 55;
    /// <summary>
    /// Screen position of the world origin in the previous frame; it starts at zero, so the first
    /// offset is measured against the bottom-left screen corner.
    /// </summary>
    private Vector3 preScreenPos = Vector3.zero;
    private Vector3 curScreenPos = Vector3.zero;
    /// <summary>
    /// Full-viewport rect given to the velocity camera after CopyFrom, which would otherwise carry
    /// over this camera's rect.
    /// </summary>
    private Rect normalizedRect = new Rect(0f, 0f, 1f, 1f);
    public delegate bool IsObjectMovingEvent();
    /// <summary>
    /// Gate for the whole effect; with several subscribers, C# returns only the last handler's
    /// result.
    /// </summary>
    public event MotionBlur.IsObjectMovingEvent IsObjectMoving;
    public void Awake()
    {
        // Without image effect support the component disables itself, so Init and its shader
        // lookup never run.
        if (!SystemInfo.supportsImageEffects)
        {
			Debug.Log("Disabling the Motion Blur. Image effects are not supported !");
			enabled = false;
        }
        else
        {
            Init();
        }
    }
    private void Init()
    {
        InitCommon();
        InitTexture();
    }
    private void InitCommon()
    {
        needBlur = false;
        Shader s = ShaderManager.GetInstance().FindShader("T1/ModelEffect/MotionBlur");
        motionBlurMaterial = new Material(s);
        // The mode is read once here, so the velocity camera and needBlur follow the mode as it
        // was at Awake.
        if (mode == MotionBlur.MotionBlurType.ObjectGhost)
        {
            velocityCamera = new GameObject("MotionBlurCamera", new Type[]
            {
                typeof(Camera)
            }).camera;
        }
        else
        {
            needBlur = true;
        }
    }

    private void InitTexture()
    {
        // Releasing first means the calls from Awake and then OnEnable don't hold two sets of
        // temporaries.
        ReleaseTexture();
        if (this.mode == MotionBlur.MotionBlurType.ObjectGhost)
        {
            // Only this texture gets a 16-bit depth buffer, because a camera renders into it; the
            // others only receive blits.
            velocity = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
            velocity.wrapMode = TextureWrapMode.Clamp;
            velocity.useMipMap = false;
			velocity.isPowerOfTwo = false;
            velocity.filterMode = FilterMode.Bilinear;
        }
        accumulation = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        accumulation.wrapMode = TextureWrapMode.Clamp;
        accumulation.useMipMap = false;
        accumulation.isPowerOfTwo = false;
        accumulation.filterMode = FilterMode.Bilinear;
        prev = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        prev.wrapMode = TextureWrapMode.Clamp;
        prev.useMipMap = false;
        prev.isPowerOfTwo = false;
        prev.filterMode = FilterMode.Bilinear;
        // Binds the current texture objects; because every call reacquires them, the bindings are
        // refreshed each time this runs.
        motionBlurMaterial.SetTexture("_PreviousTex", prev);
        motionBlurMaterial.SetTexture("_AccumulationTex", accumulation);
        // The amount is clamped to 0..1, so for example 1.5 is sent as 1.
        motionBlurMaterial.SetFloat("_MotionBlurAmount", Mathf.Clamp(motionBlurAmount, 0.0f, 1.0f));
        motionBlurMaterial.SetFloat("_Intensity", intensity);
        if (needBlur && extraBlurIterations > 0)
        {
            blur = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
            blur.wrapMode = TextureWrapMode.Clamp;
            blur.useMipMap = false;
            blur.isPowerOfTwo = false;
            blur.filterMode = FilterMode.Bilinear;
            motionBlurMaterial.SetFloat("_ExtraBlurSpread", extraBlurSpread);
        }
    }

    private void ReleaseTexture()
    {
        if (accumulation != null)
        {
            RenderTexture.ReleaseTemporary(accumulation);
            accumulation = null;
        }
        if (velocity != null)
        {
            RenderTexture.ReleaseTemporary(velocity);
            velocity = null;
        }
        if (prev != null)
        {
            RenderTexture.ReleaseTemporary(prev);
            prev = null;
        }
        if (blur != null)
        {
            RenderTexture.ReleaseTemporary(blur);
            blur = null;
        }
    }

    public void OnEnable()
    {
        initTex = true;
        InitTexture();
        if (velocityCamera != null)
        {
            velocityCamera.targetTexture = velocity;
            velocityCamera.enabled = true;
        }
    }

    public void OnDisable()
    {
        if (velocityCamera != null)
        {
            velocityCamera.enabled = false;
        }
        ReleaseTexture();
    }

    public void OnDestroy()
    {
        UnityEngine.Object.DestroyObject(velocityCamera);
        velocityCamera = null;
        ReleaseTexture();
    }

    public void OnPreRender()
    {
        // Runs before this camera renders, so the velocity camera, one depth lower, draws the same
        // view first with copied settings that are then overridden.
        if (mode == MotionBlur.MotionBlurType.ObjectGhost && camera != null && velocityCamera != null)
        {
            velocityCamera.CopyFrom(this.camera);
            velocityCamera.backgroundColor = Color.clear;
            velocityCamera.clearFlags = CameraClearFlags.SolidColor;
            velocityCamera.renderingPath = RenderingPath.Forward;
            velocityCamera.targetTexture = velocity;
            velocityCamera.rect = normalizedRect;
            // Only objects on the user layer reach velocity, drawn over a clear background.
            velocityCamera.cullingMask = 1 << CommonConst.UserLayer;
            velocityCamera.depth = camera.depth - 1f;
            // Example: the origin moves from x=500 to x=480 on a 1000-pixel-wide screen with
            // interval 55, giving (500-480)/1000*55 = 1.1 for _CameraXOffset.
            curScreenPos = camera.WorldToScreenPoint(Vector3.zero);
            motionBlurMaterial.SetFloat("_CameraXOffset", (preScreenPos.x - curScreenPos.x) / Screen.width * interval);
            motionBlurMaterial.SetFloat("_CameraYOffset", (preScreenPos.y - curScreenPos.y) / Screen.height * interval);
            preScreenPos = curScreenPos;
        }
    }

    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // When there is no subscriber, or it returns false, the frame is copied unchanged and the
        // history textures are not updated.
        if (IsObjectMoving != null && IsObjectMoving())
        {
            calculateMotionBlur(source, destination);
        }
        else 
        {
            Graphics.Blit(source, destination);
        }
    }
    
    private void calculateMotionBlur(RenderTexture source, RenderTexture destination)
    {
        // On the first moving frame after enable, FullScreen seeds accumulation with the source,
        // and ObjectGhost fills velocity, accumulation and prev with pass 4 and no input texture.
        // The update step below is then skipped and only the composite runs.
        if (initTex)
        {
            if (mode == MotionBlur.MotionBlurType.FullScreen)
            {
                Graphics.Blit(source, accumulation);
            }
            else
            { 
                Graphics.Blit(null, velocity, motionBlurMaterial, 4);
                Graphics.Blit(null, accumulation, motionBlurMaterial, 4);
                Graphics.Blit(null, prev, motionBlurMaterial, 4);
            }
        }
        if(mode == MotionBlur.MotionBlurType.FullScreen)
        {
            if (!initTex)
            {
                // Unbinds accumulation if it is the active target before its contents are
                // discarded and rewritten.
                if (RenderTexture.active == accumulation)
                {
                    RenderTexture.active = null;
                }
                accumulation.DiscardContents();
                // Pass 1 writes the new frame into accumulation while prev is bound as
                // _PreviousTex; the result is then blurred and copied into prev for the next
                // frame.
                Graphics.Blit(source, accumulation, motionBlurMaterial, 1);
                checkAndApplyBlur(ref accumulation);
                prev.DiscardContents();
                Graphics.Blit(accumulation, prev);
            }
            Graphics.Blit(source, destination, motionBlurMaterial, 2); 
        }
        else if (mode == MotionBlur.MotionBlurType.ObjectGhost)
        {
            if (!initTex)
            {
                if (RenderTexture.active == accumulation)
                {
                    RenderTexture.active = null;
                }
                accumulation.DiscardContents();
                // Same chain as FullScreen, but with the velocity camera's image as input;
                // checkAndApplyBlur does nothing here because needBlur is false.
                Graphics.Blit(velocity, accumulation, motionBlurMaterial, 1);
                checkAndApplyBlur(ref accumulation);
                prev.DiscardContents();
                Graphics.Blit(accumulation, prev); 
            }
            Graphics.Blit(source, destination, motionBlurMaterial, 3);
        }
        
        if (initTex)
        {
            initTex = false;
        }
    }

    private void checkAndApplyBlur(ref RenderTexture source)
    {
        if (needBlur && this.extraBlurIterations > 0)
        {
            // Alternates between the textures with pass 0: even i reads source into blur, odd i
            // reads blur back into source. With 2 iterations this gives source→blur, then
            // blur→source. The blur texture exists only if these conditions already held when
            // InitTexture ran.
            for (int i = 0; i < this.extraBlurIterations; i++)
            {
                if (i % 2 == 0)
                {
                    blur.DiscardContents();
                    Graphics.Blit(source, blur, motionBlurMaterial, 0);
                }
                else
                {
                    if (RenderTexture.active == source)
                    {
                        RenderTexture.active = null;
                    }
                    
                    source.DiscardContents();
                    Graphics.Blit(blur, source, motionBlurMaterial, 0);
                }
            }
            // With an odd count the last write lands in blur, so one plain copy brings the result
            // back into source; with an even count it is already in source.
            if (this.extraBlurIterations % 2 != 0)
            {
                if (RenderTexture.active == source)
                {
                    RenderTexture.active = null;
                }
                source.DiscardContents();
                Graphics.Blit(blur, source);
            }
        }
    }
    /// <summary>
    /// Chosen before Awake; InitCommon and InitTexture both branch on it.
    /// </summary>
    public enum MotionBlurType
    {
		FullScreen,
        ObjectGhost
	}
}
