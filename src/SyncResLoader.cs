/*
 * Loads resources synchronously from versioned files read through ResService. Bytes are turned
 * into an AssetBundle in memory, or into a raw image for misc textures. Each method logs a warning
 * and returns null when nothing usable was read. Textures are looked up first in
 * CharacterSpawnManager's common-texture cache and stored there once loaded, so repeated requests
 * for the same name reuse one object.
 */
using UnityEngine;

public class SyncResLoader
{
	public SyncResLoader()
	{
	}

	/// <summary>
	/// The bundle is returned still loaded, so the caller owns it and must unload it.
	/// </summary>
	public static AssetBundle LoadBundle(string resName)
	{
		string assetPath = Util.GetAssetPath(resName);
		byte[] bytes = Singleton<ResService>.Instance.ReadFileWithVersion(assetPath);
		AssetBundle assetBundle = null;
		if (bytes != null && bytes.Length > 0)
		{
			assetBundle = AssetBundle.CreateFromMemoryImmediate(bytes);
		}
		if (null != assetBundle)
		{
			return assetBundle;
		}
		QLog.LogWarning("SyncResLoader: Load AssetBundle Failed. filePath = {0}", new object[]
		{
			assetPath
		});
		return null;
	}

	public static GameObject LoadGameObjectFromBundle(string resName)
	{
		// Only this method guards against a null or empty name.
		if (string.IsNullOrEmpty(resName))
		{
			return null;
		}
		string assetPath = Util.GetAssetPath(resName);
		byte[] bytes = Singleton<ResService>.Instance.ReadFileWithVersion(assetPath);
		AssetBundle assetBundle = null;
		if (bytes != null && bytes.Length > 0)
		{
			assetBundle = AssetBundle.CreateFromMemoryImmediate(bytes);
		}
		if (null != assetBundle)
		{
			GameObject result = assetBundle.mainAsset as GameObject;
			// Unload(false) releases the bundle's data but keeps the object already taken from it.
			assetBundle.Unload(false);
			return result;
		}
		QLog.LogWarning("SyncResLoader: LoadTextureFromBundle Failed. filePath = {0}", new object[]
		{
			assetPath
		});
		return null;
	}

	public static Texture2D LoadTextureFromBundle(string resName)
	{
		Texture2D texture2D = Singleton<CharacterSpawnManager>.GetInstance().GetCommTexture2D(resName);
		if (null != texture2D)
		{
			return texture2D;
		}
		string assetPath = Util.GetAssetPath(resName);
		byte[] bytes = Singleton<ResService>.Instance.ReadFileWithVersion(assetPath);
		AssetBundle assetBundle = null;
		if (bytes != null && bytes.Length > 0)
		{
			assetBundle = AssetBundle.CreateFromMemoryImmediate(bytes);
		}
		if (null != assetBundle)
		{
			texture2D = (assetBundle.mainAsset as Texture2D);
			assetBundle.Unload(false);
			if (null != texture2D)
			{
				// Only non-null textures are cached. A bundle whose main asset is not a Texture2D
				// returns null without being cached.
				Singleton<CharacterSpawnManager>.GetInstance().AddCommTexture2D(resName, texture2D);
			}
			return texture2D;
		}
		QLog.LogWarning("SyncResLoader: LoadTextureFromBundle Failed. filePath = {0}", new object[]
		{
			assetPath
		});
		return null;
	}

	public static Texture2D LoadTexture(string resName)
	{
		Texture2D texture2D = Singleton<CharacterSpawnManager>.GetInstance().GetCommTexture2D(resName);
		if (null != texture2D)
		{
			return texture2D;
		}
		// The shared StringBuffer is reset before use so that earlier contents do not leak into
		// the path.
		CommonConst.StringBuffer.Length = 0;
		CommonConst.StringBuffer.AppendFormat("/misc/{0}", resName);
		string text = CommonConst.StringBuffer.ToString();
		byte[] data = Singleton<ResService>.Instance.ReadFileWithVersion(text);
		if (data != null && data.Length > 0)
		{
			// The 1x1 size is a placeholder, because LoadImage resizes the texture to the decoded
			// image.
			Texture2D texture2D2 = new Texture2D(1, 1);
			texture2D2.LoadImage(data);
			// Apply with makeNoLongerReadable set to true uploads to the GPU without mipmap
			// updates and drops the CPU-side pixel copy.
			texture2D2.Apply(false, true);
			Singleton<CharacterSpawnManager>.GetInstance().AddCommTexture2D(resName, texture2D2);
			return texture2D2;
		}
		QLog.LogWarning("SyncResLoader: Load Texture Failed. filePath = {0}", new object[]
		{
			text
		});
		return null;
	}
}
