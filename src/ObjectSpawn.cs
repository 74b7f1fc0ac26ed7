/*
 * Loads and manages the visual asset for one spawned entity, with virtual hooks that subclasses
 * fill in for generation, parts and materials. Resource paths come from static per-EntityType
 * templates. When an asset is missing, AssetNotFoundHandle marks the spawn as using a dummy and
 * loads a fallback: it first clones a cached template, and otherwise loads the fallback
 * synchronously from a bundle. Material textures can be decoded through RGBConvert's worker path,
 * and mTotalThreadMatCount and mCompleteThreadMatCount track those decodes. The load-complete
 * handler fires only once every counted material has finished. Each spawn holds at most one
 * load-complete handler and one part-complete handler, because registering assigns rather than
 * adds.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ObjectSpawn
{
	public delegate void LoadCompleteHandle();

	public delegate void LoadPartCompleteHandle();

	protected string mManagerKey;

	protected int mId;

	protected int mSceneKey;

	protected EntityType mEntityType;

	protected static List<string> mTmpAllBonesName = new List<string>(200);

	protected bool mIsUseDummyRes;

	protected GameObject mCharacterAssetSO;

	/// <summary>
	/// Cached result of GetCircleShadowResPath, where empty means not yet resolved. It is declared
	/// before mDefaultResPath, so it is already empty when that table's initializer calls
	/// GetCircleShadowResPath.
	/// </summary>
	public static string CircleShadowResPath = string.Empty;

	/// <summary>
	/// Per-type path templates in which GetResPath replaces {0} with the resource name. SetResPath
	/// can overwrite an entry at runtime.
	/// </summary>
	protected static Dictionary<EntityType, string> mResPath = new Dictionary<EntityType, string>
	{
		{
			EntityType.OtherRole,
			"model/characters/{0}.unity3d"
		},
		{
			EntityType.MainRole,
			"model/characters/{0}.unity3d"
		},
		{
			EntityType.Monster,
			"model/monster/{0}.unity3d"
		},
		{
			EntityType.NPC,
			"model/npc/{0}.unity3d"
		},
		{
			EntityType.Mount,
			"model/mount/{0}.unity3d"
		},
		{
			EntityType.AnimItem,
			"model/item/{0}.unity3d"
		},
		{
			EntityType.Item,
			"model/item/{0}.unity3d"
		},
		{
			EntityType.Wing,
			"model/wing/{0}.unity3d"
		},
		{
			EntityType.Weapon,
			"model/characters/{0}.unity3d"
		}
	};

	/// <summary>
	/// Fallback asset for each type when the real one is missing. Every entry starts as the circle
	/// shadow prefab, and SetDefaultDummyResPath can replace entries.
	/// </summary>
	protected static Dictionary<EntityType, string> mDefaultResPath = new Dictionary<EntityType, string>
	{
		{
			EntityType.OtherRole,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.MainRole,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.Monster,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.NPC,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.Mount,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.AnimItem,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.Item,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.Wing,
			ObjectSpawn.GetCircleShadowResPath()
		},
		{
			EntityType.Weapon,
			ObjectSpawn.GetCircleShadowResPath()
		}
	};

	/// <summary>
	/// When true, GetResPath uses the resource name as the whole path instead of slotting it into
	/// the per-type template.
	/// </summary>
	protected bool mUseAbsolutePath;

	/// <summary>
	/// Number of materials whose textures are decoded on the worker path. AsyncMaterialCompleted
	/// compares mCompleteThreadMatCount against it.
	/// </summary>
	protected int mTotalThreadMatCount;

	protected int mCompleteThreadMatCount;

	/// <summary>
	/// When false, SetEtcMaterial decodes converted textures synchronously even if the caller did
	/// not force it.
	/// </summary>
	private static bool mUseThreadDecodeTex = true;

	/// <summary>
	/// Path of the dummy chosen in LoadDummyAsset. SyncLoadingDummyAsset reuses it so both steps
	/// load the same fallback.
	/// </summary>
	private string mUsedDummyResName = string.Empty;

	protected bool mAlreadyDestroyed;

	public bool canDispatchDummy = true;

	/// <summary>
	/// First non-shadow dummy path loaded for an OtherRole, shared across all spawns and consumed
	/// in SyncLoadingDummyAsset.
	/// </summary>
	private static string mPrePlayerDefaultRes = string.Empty;

	protected event ObjectSpawn.LoadCompleteHandle LoadCompleteEvent;

	protected event ObjectSpawn.LoadPartCompleteHandle LoadPartCompleteEvent;

	/// <summary>
	/// Resolves the path once and caches it. It prefers the circleshadow2 prefab when the resource
	/// service reports any status other than not found, and otherwise falls back to the
	/// circleshadow prefab.
	/// </summary>
	public static string GetCircleShadowResPath()
	{
		if (!string.IsNullOrEmpty(ObjectSpawn.CircleShadowResPath))
		{
			return ObjectSpawn.CircleShadowResPath;
		}
		string assetPath = "model/prefab/circleshadow2_prefab.unity3d";
		string assetPath2 = "model/prefab/circleshadow_prefab.unity3d";
		if (Singleton<ResService>.Instance.GetLocalResourceStatus(CommonProxy.GetAssetPath(assetPath)) != LocalResourceStatus.RESOURCE_NOT_FOUND)
		{
			ObjectSpawn.CircleShadowResPath = assetPath;
		}
		else
		{
			ObjectSpawn.CircleShadowResPath = assetPath2;
		}
		return ObjectSpawn.CircleShadowResPath;
	}

	/// <summary>
	/// Clears the per-load counters, dummy name and manager key so the object can be reused. It
	/// leaves mIsUseDummyRes and the asset reference untouched; ResetObject drops the asset
	/// reference.
	/// </summary>
	public virtual void Reset()
	{
		this.mTotalThreadMatCount = 0;
		this.mCompleteThreadMatCount = 0;
		this.canDispatchDummy = true;
		this.mUsedDummyResName = string.Empty;
		this.mManagerKey = string.Empty;
	}

	public virtual void ResetObject()
	{
		this.mCharacterAssetSO = null;
	}

	public virtual void Destroy()
	{
	}

	public virtual GameObject InstantiateGenerate()
	{
		return null;
	}

	public virtual void CreateWithConfig(VisualPropertyInfo partList)
	{
	}

	public virtual void ChangeElement(VisualPropertyInfo vpi)
	{
	}

	public virtual bool ChangeMaterial(string materialAsset)
	{
		return false;
	}

	protected virtual bool LoadElement(string partName, string partNameAsset, string materialAsset, WWWLoaderBatch matBatch)
	{
		return false;
	}

	public GameObject GetObject()
	{
		return this.mCharacterAssetSO;
	}

	public virtual GameObject Generate()
	{
		return null;
	}

	public virtual GameObject Generate(GameObject root, bool changeElement = false)
	{
		return null;
	}

	/// <summary>
	/// Returns the loaded asset when there is one. Otherwise it builds a bare GameObject with an
	/// empty SkinnedMeshRenderer, which is not stored, so each such call makes another object.
	/// </summary>
	public GameObject GenerateDummy()
	{
		if (this.mCharacterAssetSO != null)
		{
			return this.mCharacterAssetSO;
		}
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<SkinnedMeshRenderer>();
		return gameObject;
	}

	public void SetSceneKey(int sceneKey)
	{
		this.mSceneKey = sceneKey;
	}

	public void SetManagerKey(string managerKey)
	{
		this.mManagerKey = managerKey;
	}

	/// <summary>
	/// Assigns rather than adds, so a second registration replaces the first handler.
	/// </summary>
	public void RegisterLoadCompleteEvent(ObjectSpawn.LoadCompleteHandle eve)
	{
		this.LoadCompleteEvent = eve;
	}

	/// <summary>
	/// Ignores the argument and clears whatever handler is set, but keeps the handler while
	/// mIsUseDummyRes is true.
	/// </summary>
	public void UnRegisterLoadCompleteEvent(ObjectSpawn.LoadCompleteHandle eve)
	{
		if (this.LoadCompleteEvent != null && !this.mIsUseDummyRes)
		{
			this.LoadCompleteEvent = null;
		}
	}

	public void RegisterPartCompleteEvent(ObjectSpawn.LoadPartCompleteHandle eve)
	{
		this.LoadPartCompleteEvent = eve;
	}

	public void UnRegisterPartCompleteEvent(ObjectSpawn.LoadPartCompleteHandle eve)
	{
		if (this.LoadPartCompleteEvent != null)
		{
			this.LoadPartCompleteEvent = null;
		}
	}

	/// <summary>
	/// Returns true only when a handler exists and ran without throwing. Exceptions are logged as
	/// warnings, not propagated.
	/// </summary>
	public bool CallLoadPartCompleteEvent()
	{
		try
		{
			if (this.LoadPartCompleteEvent != null)
			{
				this.LoadPartCompleteEvent();
				return true;
			}
		}
		catch (Exception ex)
		{
			QLog.LogWarning(ex.ToString(), new object[0]);
		}
		return false;
	}

	/// <summary>
	/// Stays silent until AsyncMaterialCompleted holds, so it can be called repeatedly and fires
	/// only once the threaded count catches up. The result tells whether the handler ran.
	/// </summary>
	public bool CallLoadCompleteEvent()
	{
		try
		{
			if (this.LoadCompleteEvent != null && this.AsyncMaterialCompleted())
			{
				this.LoadCompleteEvent();
				return true;
			}
		}
		catch (Exception ex)
		{
			QLog.LogWarning(ex.ToString(), new object[0]);
		}
		return false;
	}

	public void AssetNotFoundHandle(WWWLoaderBatch batch, string url)
	{
		if (!string.IsNullOrEmpty(url))
		{
			QLog.Log("Object Spawn asset {0} not found handle, using dummy asset instead !!! scenekey = {1}", new object[]
			{
				url,
				this.mSceneKey
			});
		}
		// The flag is set before loading so handlers fired inside LoadDummyAsset already see
		// IsUsingDummy as true.
		this.mIsUseDummyRes = true;
		this.LoadDummyAsset();
	}

	protected void AssetNotFoundHandle2(WWWLoaderBatch batch, string url)
	{
		QLog.Log("ChangeElement Resource not found !!! Wait for download!! {0}, {1}", new object[]
		{
			batch.GetBatchName(),
			url
		});
	}

	/// <summary>
	/// Fast path clones a template the CharacterSpawnManager already holds for the fallback path
	/// and completes at once on a hit. On a miss it falls back to the synchronous bundle load.
	/// </summary>
	protected void LoadDummyAsset()
	{
		if (StatHelper.Instance().GetOpenLogModelDebug())
		{
			QLog.LogDebug("ObjectSpawn->LoadDummyAsset  mEntityType:{0}", new object[]
			{
				this.mEntityType
			});
		}
		string defaultDummyResPath = ObjectSpawn.GetDefaultDummyResPath(this.mEntityType);
		this.mUsedDummyResName = defaultDummyResPath;
		this.mCharacterAssetSO = Singleton<CharacterSpawnManager>.GetInstance().CloneItemObjectFromTemplate(defaultDummyResPath);
		if (this.mCharacterAssetSO != null)
		{
			this.CallLoadCompleteEvent();
			this.DispatchAssetNotFound();
		}
		else
		{
			this.SyncLoadingDummyAsset();
		}
	}

	protected virtual void DispatchAssetNotFound()
	{
	}

	/// <summary>
	/// Loads the fallback prefab from its bundle and registers the instance as a template, so later
	/// spawns can take the fast path in LoadDummyAsset.
	/// </summary>
	protected void SyncLoadingDummyAsset()
	{
		try
		{
			if (StatHelper.Instance().GetOpenLogModelDebug())
			{
				QLog.LogDebug("ObjectSpawn->SyncDummyAssetLoading()", new object[0]);
			}
			string text = string.Empty;
			// The name is empty when this runs without LoadDummyAsset first, so the path is
			// resolved again from the entity type.
			if (string.IsNullOrEmpty(this.mUsedDummyResName))
			{
				text = ObjectSpawn.GetDefaultDummyResPath(this.mEntityType);
			}
			else
			{
				text = this.mUsedDummyResName;
			}
			GameObject gameObject = CommonProxy.LoadGameObjectFromBundle(text);
			if (gameObject != null)
			{
				this.mCharacterAssetSO = (UnityEngine.Object.Instantiate(gameObject) as GameObject);
				// For other players' non-shadow dummies, the first path seen is remembered. When a
				// different path loads later, the new instance takes the shared material from the
				// remembered template and its own material is destroyed. The memory is then
				// cleared, so the next distinct path starts over.
				if (this.mEntityType == EntityType.OtherRole && !text.Contains("circleshadow"))
				{
					if (string.IsNullOrEmpty(ObjectSpawn.mPrePlayerDefaultRes))
					{
						ObjectSpawn.mPrePlayerDefaultRes = text;
					}
					else if (!ObjectSpawn.mPrePlayerDefaultRes.Equals(text))
					{
						GameObject itemObjectFromTemplate = Singleton<CharacterSpawnManager>.GetInstance().GetItemObjectFromTemplate(ObjectSpawn.mPrePlayerDefaultRes);
						if (itemObjectFromTemplate != null)
						{
							MeshRenderer component = itemObjectFromTemplate.GetComponent<MeshRenderer>();
							MeshRenderer component2 = this.mCharacterAssetSO.GetComponent<MeshRenderer>();
							if (component != null && component2 != null)
							{
								Material sharedMaterial = component2.sharedMaterial;
								component2.sharedMaterial = component.sharedMaterial;
								// Passing true allows destroying the material even when it is an
								// asset.
								UnityEngine.Object.DestroyImmediate(sharedMaterial, true);
							}
						}
						ObjectSpawn.mPrePlayerDefaultRes = string.Empty;
					}
				}
				// The freshly instantiated object becomes the template and the spawn keeps a
				// clone, so this code never hands out the template itself.
				Singleton<CharacterSpawnManager>.GetInstance().AddItemObjectTemplate(text, this.mCharacterAssetSO);
				this.mCharacterAssetSO = Singleton<CharacterSpawnManager>.GetInstance().CloneItemObjectFromTemplate(text);
			}
			else
			{
				// A missing bundle still yields a non-null placeholder, so the completion steps
				// below can run.
				this.mCharacterAssetSO = new GameObject("Empty_DummyObj");
			}
			this.CallLoadCompleteEvent();
			this.DispatchAssetNotFound();
		}
		catch (Exception ex)
		{
			QLog.LogWarning("SyncDummyAssetLoading Exception: {0}", new object[]
			{
				ex.ToString()
			});
		}
	}

	public string GetResPath(string resName)
	{
		// StringBuffer is a shared builder, so it is cleared first. For example, Monster with
		// "goblin" builds model/monster/goblin.unity3d, which GetAssetPath then maps; an unknown
		// type yields UnknowEntityType.unity3d.
		CommonConst.StringBuffer.Length = 0;
		string format = string.Empty;
		if (!this.mUseAbsolutePath)
		{
			if (ObjectSpawn.mResPath.TryGetValue(this.mEntityType, out format))
			{
				CommonConst.StringBuffer.AppendFormat(format, resName);
			}
			else
			{
				CommonConst.StringBuffer.AppendFormat("UnknowEntityType.unity3d", new object[0]);
			}
		}
		else
		{
			CommonConst.StringBuffer.AppendFormat(resName, new object[0]);
		}
		format = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
		return format;
	}

	public static void SetResPath(EntityType etype, string path)
	{
		ObjectSpawn.mResPath[etype] = path;
	}

	public static void SetDefaultDummyResPath(EntityType etype, string path)
	{
		ObjectSpawn.mDefaultResPath[etype] = path;
	}

	public static string GetDefaultDummyResPath(EntityType etype)
	{
		string result = string.Empty;
		// For a type with no entry, TryGetValue sets result to null, so callers get null rather
		// than empty.
		ObjectSpawn.mDefaultResPath.TryGetValue(etype, out result);
		return result;
	}

	public bool IsUsingDummy()
	{
		return this.mIsUseDummyRes;
	}

	public void SetUsingDummy(bool flag)
	{
		this.mIsUseDummyRes = flag;
	}

	public bool IsMaterialEqual(Material lhs, Material rhs)
	{
		// Returns true when both are the same reference or both are null under Unity's equality.
		// It also returns true when both exist and share a name and mainTexture.
		return lhs == rhs || (!(lhs == null) && !(rhs == null) && !(lhs.name != rhs.name) && !(lhs.mainTexture != rhs.mainTexture));
	}

	/// <summary>
	/// Builds a fresh material from the loader's ShaderHolder and fills its main and optional alpha
	/// textures from bytes stored as TextAssets. Returns true only when decoding was queued to
	/// RGBConvert's multi-decode, which means the texture is not set yet on return. On any
	/// exception the material is replaced with one using the default shader.
	/// </summary>
	public bool SetEtcMaterial(ref Material material, WWWLoader mainAssetLoader, string name, bool forceSync = false)
	{
		bool result = false;
		try
		{
			UnityEngine.Object x = mainAssetLoader.Instantiate();
			if (x == null)
			{
				QLog.LogWarning("character spawn's material is null", new object[0]);
			}
			else
			{
				ShaderHolder shaderHolder = x as ShaderHolder;
				Shader shader = ShaderManager.GetInstance().FindShader(shaderHolder.ShaderName);
				material = new Material(shader);
				material.name = name;
				if (material != null && material.mainTexture == null)
				{
					TextAsset textAsset = mainAssetLoader.Load("MainTex") as TextAsset;
					if (textAsset == null)
					{
						QLog.LogWarning("character spawn's MainTexture is null", new object[0]);
					}
					else
					{
						bool hasAlpha = false;
						TextAsset textAsset2 = null;
						// An alpha texture is used only when the shader declares _AlphaTex and the
						// asset has bytes. Otherwise the main texture is applied alone and a
						// warning is logged.
						if (material.HasProperty("_AlphaTex"))
						{
							textAsset2 = (mainAssetLoader.Load("AlphaTex") as TextAsset);
							if (textAsset2 != null && textAsset2.bytes.Length > 0)
							{
								hasAlpha = true;
							}
							else
							{
								QLog.LogWarning("Shader need alpha texture, but alpha texture not exist，material name = {0}", new object[]
								{
									name
								});
							}
						}
						// With conversion on, forceSync or a disabled thread switch decodes now,
						// and otherwise decoding is handed off. Without conversion, Unity decodes
						// the bytes directly.
						if (RGBConvert.bConvert)
						{
							if (forceSync || !ObjectSpawn.mUseThreadDecodeTex)
							{
								this.LoadTexByConvert(ref material, textAsset, textAsset2, name, hasAlpha);
							}
							else
							{
								this.LoadTexByConvertInThread(ref material, textAsset, textAsset2, name, hasAlpha);
								result = true;
							}
						}
						else
						{
							this.LoadTexDirectly(ref material, textAsset, textAsset2, name, hasAlpha);
						}
					}
				}
			}
			return result;
		}
		catch (Exception ex)
		{
			QLog.LogWarning(ex.ToString(), new object[0]);
			material = new Material(ShaderManager.GetInstance().GetDefaultShader());
		}
		return result;
	}

	private void LoadTexDirectly(ref Material material, TextAsset mainTxt, TextAsset alphaTxt, string name, bool hasAlpha)
	{
		// The 1x1 size is only a starting size, because LoadImage resizes the texture to the
		// encoded image. Apply(false, true) skips mipmaps and makes the texture unreadable,
		// freeing its CPU copy.
		Texture2D texture2D = new Texture2D(1, 1, TextureFormat.RGB24, false);
		texture2D.LoadImage(mainTxt.bytes);
		texture2D.Apply(false, true);
		material.mainTexture = texture2D;
		if (hasAlpha)
		{
			Texture2D texture2D2 = new Texture2D(1, 1, TextureFormat.RGB24, false);
			texture2D2.LoadImage(alphaTxt.bytes);
			texture2D2.Apply(false, true);
			material.SetTexture("_AlphaTex", texture2D2);
		}
	}

	private void LoadTexByConvert(ref Material material, TextAsset mainTxt, TextAsset alphaTxt, string name, bool hasAlpha)
	{
		if (hasAlpha)
		{
			byte[] bytes = mainTxt.bytes;
			byte[] bytes2 = alphaTxt.bytes;
			RGBConvert.ConvertToRGB(bytes, bytes.Length, bytes2, bytes2.Length, hasAlpha, material);
		}
		else
		{
			byte[] bytes3 = mainTxt.bytes;
			RGBConvert.ConvertToRGB(bytes3, bytes3.Length, null, 0, hasAlpha, material);
		}
	}

	/// <summary>
	/// Queues the main and optional alpha bytes with the material name as the decode key, then
	/// starts an RGB565 decode at model priority.
	/// </summary>
	private void LoadTexByConvertInThread(ref Material material, TextAsset mainTxt, TextAsset alphaTxt, string name, bool hasAlpha)
	{
		if (hasAlpha)
		{
			RGBConvert.AddMultiDecodeInfo(name, name, material, mainTxt.bytes, alphaTxt.bytes, false, false);
		}
		else
		{
			RGBConvert.AddMultiDecodeInfo(name, name, material, mainTxt.bytes, null, false, false);
		}
		RGBConvert.StartMultiDecode(name, TexDecodeType.RGB565, TexDecodePriority.MODEL);
	}

	/// <summary>
	/// With no threaded materials both counts are 0 and this is true. For example, a total of 3
	/// with 2 completed gives false until one more completion arrives.
	/// </summary>
	protected bool AsyncMaterialCompleted()
	{
		return this.mCompleteThreadMatCount >= this.mTotalThreadMatCount;
	}

	/// <summary>
	/// Each worker-decoded material reports here. Once the count reaches the total, the dummy flag
	/// is cleared and the load-complete handler fires.
	/// </summary>
	public virtual void AddCompleteThreadMatCount()
	{
		this.mCompleteThreadMatCount++;
		this.TrySetUseDummyRes();
		this.CallLoadCompleteEvent();
	}

	/// <summary>
	/// Clears the dummy flag when there are no threaded materials or all of them are done, and
	/// otherwise leaves it as it is.
	/// </summary>
	public void TrySetUseDummyRes()
	{
		if (this.mTotalThreadMatCount > 0 && !this.AsyncMaterialCompleted())
		{
			return;
		}
		this.mIsUseDummyRes = false;
	}
}
