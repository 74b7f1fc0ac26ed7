/*
 * Keeps reusable instances of one type, created by reflection and tracked by their GetHashCode
 * value. objMap holds every created object, rented or idle, and idleKeyStack holds the keys of the
 * idle ones, so renting pops a key and returning pushes it back. Initialize has to be called once
 * first, and it pre-creates minObjCount objects. Returning an object resets it when the type
 * implements IPooledObjSupporter, and trims the idle set once it passes shrinkPoint. With
 * notUsePool set, each rent creates a fresh object and each return destroys it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class ObjectPool : IObjectPool
{
    private bool inited;
    private static bool notUsePool;

    public Dictionary<int, object> objMap = new Dictionary<int, object>();
    private Stack<int> idleKeyStack = new Stack<int>();
    private Type destType;
    private object[] ctorArgs;
    private int minObjCount;
    private int shrinkPoint;
    private bool supportReset;                                          //该类是否实现了IPooledObjSupporter接口

    public int curObjCount
    {
        get
        {
            return objMap.Count;
        }
    }

    public int idleObjCount
    {
        get
        {
            return idleKeyStack.Count;
        }
    }

    public event CallBackObjPool PoolShrinked;
    public event CallBackObjPool MemoryUseOut;

    public ObjectPool()
    {
    }

    /// <summary>
    /// Returns false and changes nothing on a second call. Counts below 1 are raised to 1.
    /// </summary>
    public bool Initialize(Type objType, object[] cArgs, int minNum, int shrinkPoint)
    {
        if (inited) return false;
        inited = true;

        if (minNum < 1) minNum = 1;
        if (shrinkPoint < 1) shrinkPoint = 1;

        destType = objType;
        ctorArgs = cArgs;
        minObjCount = minNum;
        this.shrinkPoint = shrinkPoint;

        Type pooledObjType = typeof(IPooledObjSupporter);
        if (pooledObjType.IsAssignableFrom(objType))
        {
            supportReset = true;
        }

        InitIdleObjects();
        return true;
    }

    private void InitIdleObjects()
    {
        for (int i = 0; i < minObjCount; i++)
        {
            object obj = CreateOneObject();
            if (obj != null)
            {
                // Only created objects get a key; a failed construction leaves the pool with fewer
                // idle objects.
                idleKeyStack.Push(obj.GetHashCode());
            }
        }
    }

    private object CreateOneObject()
    {

        object obj = null;
        try
        {
            // Uses the constructor matching ctorArgs; any exception is logged with the pool status
            // and gives null.
            obj = Activator.CreateInstance(destType, ctorArgs);
        }
        catch (Exception ex)
        {
            PrintPoolStatus();
            QLog.LogWarning("ObjectPool: {0} create instance failed!!!!!, ex = {1}", destType.ToString(), ex.ToString());
            return null;
        }

        if (obj != null)
        {
            int key = obj.GetHashCode();
            // On a hash clash the new object is not stored and construction is retried.
            if (objMap.ContainsKey(key))
            {
                QLog.LogWarning("ObjectPool Warning: Unity created two same hashCode object, this shoudn't be happen!!! type = {0}", destType);
                return CreateOneObject();
            }
            objMap.Add(key, obj);
        }

        return obj;
    }

    /// <summary>
    /// Disposes the object if it is IDisposable and drops it from objMap; an unknown key does
    /// nothing.
    /// </summary>
    private void DestroyOneObject(int key)
    {
        object obj = null;
        if (objMap.TryGetValue(key, out obj) && obj != null)
        {
            IDisposable idisposable = obj as IDisposable;
            if (idisposable != null)
            {
                idisposable.Dispose();
            }
            objMap.Remove(key);
        }

    }

    public object RentObject()
    {
        object obj = null;
        if (notUsePool)
        {
            obj = CreateOneObject();
        }
        else
        {
            // Keys whose object is no longer in objMap are popped and discarded until a live one
            // is found.
            while (idleKeyStack.Count > 0)
            {
                int key = idleKeyStack.Pop();
                //判空，防止对象池中钥匙存在而池中无对象情况发生
                if (objMap.TryGetValue(key, out obj) && obj != null)
                {
                    break; 
                }
            }

            if (obj == null)
            {
                obj = CreateOneObject();
            }
        }

        return obj;
    }

    /// <summary>
    /// Returns are keyed by hash code, and a key already idle is ignored so it cannot be pushed
    /// twice.
    /// </summary>
    public void GiveBackObject(int key)
    {
        if (idleKeyStack.Contains(key))
        {
            return;
        }
        if (notUsePool)
        {
            DestroyOneObject(key);
        }
        else
        {
            object obj = null;
            if (objMap.TryGetValue(key, out obj) && obj != null)
            {
                idleKeyStack.Push(key);

                if (supportReset)
                {
                    IPooledObjSupporter po = (IPooledObjSupporter)obj;
                    // Reset runs after the key is pushed, so the object is already idle when
                    // reset.
                    po.Reset();
                }

                if (CanShrink())
                {
                    Shrink();
                }
            }
        }

    }

    public object GetObjectByKey(int key)
    {
        object obj;
        if (objMap.TryGetValue(key, out obj))
        {
            return obj;
        }
        return null;
    }

    private bool CanShrink()
    {
        return idleObjCount > shrinkPoint;
    }

    /// <summary>
    /// Destroys idle objects until fewer than half of shrinkPoint remain or the total reaches
    /// minObjCount. With shrinkPoint 10 and 11 idle it destroys 7, stopping at 4 idle.
    /// </summary>
    private void Shrink()
    {
        int clearToNum = shrinkPoint / 2;

        while (idleKeyStack.Count > 0)
        {
            int key = idleKeyStack.Pop();
            DestroyOneObject(key);

            if (idleObjCount < clearToNum || curObjCount <= minObjCount)
            {
                break;
            }
        }

        if (PoolShrinked != null)
        {
            PoolShrinked();
        }
        // Runs PoolShrinked listeners, then asks CommonProxy to unload unused assets.
        CommonProxy.UnloadUnusedAssets(2);
    }

    public void Dispose()
    {

        // Keys are copied first because DestroyOneObject removes entries from objMap, which cannot
        // change while it is being enumerated.
        foreach (int key in new List<int>(objMap.Keys))
        {
            DestroyOneObject(key);
        }
        objMap.Clear();
        idleKeyStack.Clear();
    }

    public void PrintPoolStatus()
    {
        QLog.Log("Object Type:{0} -> (Current:{1} /Idle:{2})", destType.ToString(), curObjCount, idleObjCount);
    }
}
