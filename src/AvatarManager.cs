/*
 * Singleton that creates and tracks MyAvatar objects, each built from a model and placed at its
 * own position far below the scene. CreateAvatar refuses platforms without render textures or
 * ARGB32 support and models with no instance object; DestroyAvatar and Clear destroy avatars and
 * drop them from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarManager : Singleton<AvatarManager>
{
    public AvatarManager()
    {
        mAvatarList = new List<MyAvatar>();
    }

    public static AvatarManager GetInstance()
    {
        return Singleton<AvatarManager>.GetInstance();
    }

    public void Clear()
    {
        int count = mAvatarList.Count;

        for (int i = 0; i < count; i++)
        {
            MyAvatar avatar = mAvatarList[i];
            avatar.Destroy();
        }

        mAvatarList.Clear();
    }

    public MyAvatar CreateAvatar(ModelData entity, int width, int height, float orsize, bool isClone)
    {
        if (!SystemInfo.supportsRenderTextures)
        {
            QLog.LogWarning("AvatarManager : RenderTextures is not supported on this platform! Not support Create Avatar.");
            return null;
        }

        if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32))
        {
            QLog.LogWarning("AvatarManager : RenderTextureFormat.ARGB32 is not supported on this platform! Not support Create Avatar.");
            return null;
        }


        if (entity == null || entity.GetInstanceObj() == null) return null;
        // Each avatar gets a new y, stepping by mDeltaPos: -2020, -2040 and so on from the start
        // value -2000. Once y goes below -200000 it jumps back to -2000, so positions are reused
        // after about 9,900 avatars.
        mCurPos.y += mDeltaPos;
        if (mCurPos.y < -200000)
        {
            mCurPos.y = -2000f; // 这规则保持和之前一样
        }

        MyAvatar avatar = new MyAvatar(entity, mCurPos, width, height, orsize, isClone);
        if (avatar != null)
        {
            mAvatarList.Add(avatar);
        }

        return avatar;
    }

    public void DestroyAvatar(MyAvatar avatar)
    {
        if (avatar != null)
        {
            // Matching is by hash code; an avatar not found in the list is neither destroyed nor
            // removed.
            int hashCode = avatar.GetHashCode();

            int count = mAvatarList.Count;
            for(int i = 0; i < count; i++)
            {
                var node = mAvatarList[i];
                if (node.GetHashCode() == hashCode)
                {
                    avatar.Destroy();
                    mAvatarList.Remove(node);
                    break;
                }
            }
        }
    }

    List<MyAvatar> mAvatarList;
    Vector3 mCurPos = new Vector3(0, -2000f, 0);
    float mDeltaPos = -20f;
}
