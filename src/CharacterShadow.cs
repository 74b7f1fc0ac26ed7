using UnityEngine;

/// <summary>
/// An orthographic child camera renders the target into a square texture. A projector at the same
/// spot casts that texture onto the ground below.
/// </summary>
public class CharacterShadow : MonoBehaviour
{
	/// <summary>
	/// One shared shadow object survives scene loads. CreateProjectShadow returns its existing
	/// component instead of adding another.
	/// </summary>
	private static GameObject ProjectorShadowObject = null;

	private float m_orthoSize = 8.0f;
	private float m_castingDistance = 6.0f;
	private float m_targetForward = 0f;
	private Texture m_fadeoutTexture;
	private Vector3 m_targetOffset = new Vector3(5, -10, -2);
	private float m_lightness = 0.5f;
	private int m_textureSize = 512;

	private int m_cameraCullingLayer;
	private int m_projectIgnoreLayers;

	private Material m_ProjectorMaterial = null;
	private Material projectorMaterial
	{
		get
		{
			// The material is built on first use, so SetArg can write offsets before Start runs.
			if (m_ProjectorMaterial == null)
			{
				Shader shader = ShaderManager.GetInstance().FindShader("T1/ModelEffect/ProjectorMultiply");
				m_ProjectorMaterial = new Material(shader);
				m_ProjectorMaterial.SetFloat("_OffsetX", m_UVOffset[0]);
				m_ProjectorMaterial.SetFloat("_OffsetY", m_UVOffset[1]);
			}
			return m_ProjectorMaterial;
		}
	}

	//use this UV offset to fix position of the shadow if it's not in the right place
	//usually only offset the y
	private Vector2 m_UVOffset = new Vector2(-0.01f, 0.005f);

	ModelData m_targetModel;
	Transform m_childTransform;
	RenderTexture m_shadowmap;
	GameObject m_child;
	int m_savedPixelLightCount;
	Projector m_projectCom;
	
	#region public get/set function
	/// the culling layer mask of shadow camera
	public int ShadowCullingMask
	{
		get
		{
			if (null != m_child)
				return m_child.camera.cullingMask;
			// Returns -1 until Start creates the child camera. A value set earlier is stored and
			// applied in Start.
			return -1;
		}
		set
		{
			m_cameraCullingLayer = value;
			if (null != m_child)
				m_child.camera.cullingMask = value;
		}
	}

	/// the projector's ignoreLayers mask of projector component
	public int ProjectIgnoreLayer
	{
		get
		{
			if (null != m_projectCom)
				return m_projectCom.ignoreLayers;
			// Returns -1 until Start creates the projector. A value set earlier is stored and
			// applied in Start.
			return -1;
		}
		set
		{
			m_projectIgnoreLayers = value;
			if (null != m_projectCom)
				m_projectCom.ignoreLayers = value;
		}
	}
	#endregion

	/*
		* helper function
		*/
	public static CharacterShadow CreateProjectShadow()
	{
		if (ProjectorShadowObject == null)
		{
			// crate a shadow
			ProjectorShadowObject = new GameObject("ProjectShadowObj");
			GameObject.DontDestroyOnLoad(ProjectorShadowObject);
			return ProjectorShadowObject.AddComponent(typeof(CharacterShadow)) as CharacterShadow;
		}
		else
		{
			return ProjectorShadowObject.GetComponent("CharacterShadow") as CharacterShadow;
		}
	}

	// ---------- IMPLEMENTATION -----------

	void Start()
	{
		// The camera and the projector share one object, so they always look from the same point
		// in the same direction.
		m_child = new GameObject("ChildCamProjector", typeof(Camera), typeof(Projector));
		m_childTransform = m_child.transform;
		m_child.camera.clearFlags = CameraClearFlags.SolidColor;
		m_child.camera.backgroundColor = new Color(0, 0, 0, 0);
		m_child.camera.cullingMask = m_cameraCullingLayer;
		m_child.camera.isOrthoGraphic = true;
		// An aspect of 1 matches the square shadow map.
		m_child.camera.aspect = 1.0f;
		m_child.camera.useOcclusionCulling = false;
		Shader shader = ShaderManager.GetInstance().FindShader("T1/ModelEffect/RawModel");
		// With an empty tag, every object in the culling mask draws with the replacement shader.
		m_child.camera.SetReplacementShader(shader, string.Empty);
		
		/* projector */
		m_projectCom = m_child.GetComponent<Projector>();
		m_projectCom.isOrthoGraphic = true;
		m_projectCom.ignoreLayers = m_projectIgnoreLayers;
		m_projectCom.material = projectorMaterial; 
		m_fadeoutTexture = CommonProxy.LoadTexture("textures/fadeout.png");
		m_fadeoutTexture.wrapMode = TextureWrapMode.Clamp;
		m_projectCom.material.SetTexture("_FalloffTex", m_fadeoutTexture);
		m_projectCom.material.SetColor("_Color", new Color(m_lightness, m_lightness, m_lightness, 1.0f));
		m_child.transform.parent = transform;
		m_child.transform.localPosition = Vector3.zero;
		m_child.transform.localRotation = Quaternion.identity;
	}

	void LateUpdate()
	{
		// The map is created on the first LateUpdate after enabling, because OnDisable releases
		// it. A new texSize only takes effect here.
		if (null == m_shadowmap)
		{
			if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565))
			{
				m_shadowmap = RenderTexture.GetTemporary(m_textureSize, m_textureSize, 0, RenderTextureFormat.RGB565);
			}
			else
			{
				m_shadowmap = RenderTexture.GetTemporary(m_textureSize, m_textureSize, 0, RenderTextureFormat.ARGB32);
			}
			m_shadowmap.isPowerOfTwo = true;
			m_shadowmap.wrapMode = TextureWrapMode.Clamp;
			m_shadowmap.useMipMap = false;
			m_shadowmap.antiAliasing = 2;
			m_shadowmap.filterMode = FilterMode.Bilinear;
			m_child.camera.targetTexture = m_shadowmap;
			m_projectCom.material.SetTexture("_ShadowTex", m_shadowmap);
		}
		OrientToEncloseTarget();
	}

	public void SetActive(bool flag)
	{
		if (flag)
		{
			enabled = true;
			if (m_child != null)
			{
				m_child.SetActive(true);
			}
			if (m_projectCom != null)
			{
				// The texture is loaded again only when it has been lost, but its wrap mode and
				// binding are reapplied on every enable.
				if(null == m_fadeoutTexture)
					m_fadeoutTexture = CommonProxy.LoadTexture("textures/fadeout.png");
				m_fadeoutTexture.wrapMode = TextureWrapMode.Clamp;
				m_projectCom.material.SetTexture("_FalloffTex", m_fadeoutTexture);
			}
		}
		else
		{
			// Disabling runs OnDisable, which releases the map and drops the target, so SetTarget
			// must be called again after re-enabling.
			enabled = false;
			if (m_child != null)
			{
				m_child.SetActive(false);
			}
		}
	}

	void OnDisable()
	{
		if (m_child != null && m_child.camera != null)
		{
			m_child.camera.targetTexture = null;
			RenderTexture.active = null;
		}
		RenderTexture.ReleaseTemporary(m_shadowmap);
		m_shadowmap = null;
		m_targetModel = null;
	}

	/// <summary>
	/// Changes only objects that are currently on whereLayer, across the whole hierarchy.
	/// </summary>
	static void SetLayerRecursive(Transform tr, int layer, int whereLayer)
	{
		GameObject go = tr.gameObject;
		if (go.layer == whereLayer)
		{
			go.layer = layer;
		}
		foreach (Transform child in tr)
		{
			SetLayerRecursive(child, layer, whereLayer);
		}
	}

	void OrientToEncloseTarget()
	{
		if (null != m_targetModel && m_targetModel.GetTransform() != null)
		{
			Transform targetTrans = m_targetModel.GetTransform();
			Vector3 lookAt = targetTrans.position + targetTrans.forward * m_targetForward;
			m_childTransform.position = targetTrans.position + m_targetOffset;
			m_childTransform.LookAt(lookAt);

			//Unity doesn't allow the near clip plane to be zero.
			//when target gos to camera back, it will be minus value.
			float nearOffset = (lookAt - m_childTransform.position).magnitude;

			float radius = m_orthoSize;
			m_child.camera.orthographicSize = radius;
			// Camera depth spans half the ortho size on each side of the look point. With the
			// default offset (5,-10,-2) and forward 0, the distance is about 11.36, so near is
			// 7.36 and far is 15.36.
			m_child.camera.nearClipPlane = nearOffset - 0.5f * radius;
			m_child.camera.farClipPlane = nearOffset + 0.5f * radius;
			m_projectCom.orthoGraphicSize = radius;
			// The projector starts at the look point and reaches m_castingDistance beyond it, to
			// 17.36 with the defaults.
			m_projectCom.nearClipPlane = nearOffset;
			m_projectCom.farClipPlane = nearOffset + m_castingDistance;
		}
	}

	#region //pub
	// target's forward direction is for shadow camera's looking direction
	// target's forward plus m_targetForward is for the look at target
	public void SetTarget(ModelData target, Vector3 targetOffset, float forward = 0.0f)
	{
		// The target is kept until OnDisable clears it.
		m_targetModel = target;
		m_targetOffset = targetOffset;
		m_targetForward = forward;
	}

	//apply arg for the CharacterShadow
	public void SetArg(float orthoSize, float castDis, float lightness, int texSize, float offsetX, float offsetY)
	{
		//the bigger orthoSize is, the more range shadow covers.
		//the bigger castDis is, the more obscure shadow is at the edge
		//the bigger texSize is, the longer time to load shadow 
		//offsetX is for UV offset, the biggeroffsetX is, the images go left;
		m_orthoSize = orthoSize;
		m_castingDistance = castDis;
		m_lightness = lightness;
		// Used only when the shadow map is next created.
		m_textureSize = texSize;
		m_UVOffset.x = offsetX;
		m_UVOffset.y = offsetY;
		//offsetY is for UV offset, the bigger offsetY is, the images go down;
		projectorMaterial.SetFloat("_OffsetX", offsetX);
		projectorMaterial.SetFloat("_OffsetY", offsetY); 
	}
	#endregion 
}
