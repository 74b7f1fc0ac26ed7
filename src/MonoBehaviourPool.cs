/*
 * Pools components of one MonoBehaviour type, each on its own GameObject that is inactive while
 * idle and active while rented. Every created component sits in objMap under its hash code, and
 * idle ones also have their key on idleKeyStack. Initialize must run once first and pre-creates
 * the minimum count; RentObject reuses an idle component or makes a new one, and GiveBackObject
 * deactivates it and trims idle objects once there are more than shrinkPoint. Dispose destroys
 * every GameObject the pool created.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MonoBehaviourPool : IObjectPool
{
  public event CallBackObjPool PoolShrinked;
  public event CallBackObjPool MemoryUseOut;


  private bool inited = false;
  private Type destType;

  private int minObjCount;
  private int shrinkPoint;
  private bool supportReset;

  private Dictionary<int, object> objMap = new Dictionary<int, object>();
  private Stack<int> idleKeyStack = new Stack<int>();

  private UnityEngine.GameObject mParent;
  private string mName = string.Empty;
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

  /// <summary>
  /// The argument array is ignored; objects get no parent and the name GameObj.
  /// </summary>
  public bool Initialize(Type objType,object[]cArgs , int minNum, int shrinkPoint)
  {
    return Initialize(objType, minNum, shrinkPoint);
  }

  /// <summary>
  /// Only the first call takes effect; later calls return false. Counts below 1 are raised to 1,
  /// and Reset is used when the type implements IPooledObjSupporter.
  /// </summary>
  public bool Initialize(Type objType, int minNum, int shrinkPoint,UnityEngine.GameObject parent = null ,string name = "GameObj")
  {
    if (inited)
    {
      return false;
    }
    inited = true;
    if (minNum < 1)
    {
      minNum = 1;
    }
    if (shrinkPoint < 1)
    {
      shrinkPoint = 1;
    }

    destType = objType;
    minObjCount = minNum;
    this.shrinkPoint = shrinkPoint;
    Type psType = typeof(IPooledObjSupporter);
    if (psType.IsAssignableFrom(objType))
    {
      supportReset = true;
    }
    mParent = parent;
    mName = name;
    InitIdleObjects();
    return true;
  }

  private void InitIdleObjects()
  {
    for (int i = 0; i < minObjCount; ++i)
    {
      object obj = CreateOneObject();
      if (obj != null)
      {
        int key = obj.GetHashCode();
        idleKeyStack.Push(key);
      }
    }
  }

  /// <summary>
  /// An exception while creating the GameObject or adding the component is logged and yields null,
  /// leaving objMap unchanged.
  /// </summary>
  private object CreateOneObject()
  {
    
    object obj = null;
    try
    {
      UnityEngine.GameObject newObject = new UnityEngine.GameObject(mName);
      UnityEngine.Transform tx = newObject.transform;
      if (mParent != null)
      {
        tx.parent = mParent.transform;
      }
      obj = newObject.AddComponent(destType);
      newObject.SetActive(false);
    }
    catch (System.Exception ex)
    {
      QLog.LogWarning("MonoBahaviourPool: create gameobject failed!!!!!, ex = {0}", ex.ToString());
      return null;
    }


    if (obj != null)
    {
      int key = obj.GetHashCode();
      objMap.Add(key, obj);
      return obj;
    }

    return null;
  }

  /// <summary>
  /// Unknown keys are ignored; otherwise the component is disposed if it implements IDisposable and
  /// its whole GameObject is destroyed.
  /// </summary>
  private void DestroyOneObject(int key)
  {
    object obj = null;
    if (objMap.TryGetValue(key, out obj))
    {
      if (obj != null)
      {
        IDisposable disObj = obj as IDisposable;
        if (disObj != null)
        {
          disObj.Dispose();
        }

        objMap.Remove(key);
        MonoBehaviour mb = obj as MonoBehaviour;
        if (mb != null)
        {
          UnityEngine.Object.Destroy(mb.gameObject);
         
        }
		else
		{
      QLog.LogWarning("MonoBehaviourPool DestroyOneObject error");
		}
      }
    }
  }

  public object RentObject()
  {
    object obj = null;

    // Keys with no live entry in objMap are discarded; when the stack runs out a new object is
    // created, so renting returns null only if creation fails.
    while (idleKeyStack.Count > 0)
    {
      int key = idleKeyStack.Pop();
      if (objMap.TryGetValue(key, out obj) && obj != null)
      {
        break;
      }
    }

    if (obj == null)
    {
      obj = CreateOneObject();
    }

    if (obj != null)
    {
      MonoBehaviour mb = obj as MonoBehaviour;
      if (mb != null)
      {
        mb.gameObject.SetActive(true);
      }
    }
   
    return obj;
  }

  public void GiveBackObject(int key)
  {
    // A key already idle is ignored, so a double return cannot push it twice; keys the pool never
    // created are ignored too.
    if (idleKeyStack.Contains(key))
    {
      return;
    }

    object obj = null;
    if (objMap.TryGetValue(key, out obj))
    {
      if (obj != null)
      {
        idleKeyStack.Push(key);
        if (supportReset)
        {
          IPooledObjSupporter poolObjItem = (IPooledObjSupporter)obj;
          poolObjItem.Reset();
        }
        MonoBehaviour mb = obj as MonoBehaviour;
        if (mb != null)
        {
          mb.gameObject.SetActive(false);
        }

        if (CanShrink())
        {
          Shrink();
        }
      }
    }
  }

  private bool CanShrink()
  {
    return (idleObjCount > shrinkPoint);
  }

  private void Shrink()
  {
    // Destroys idle objects from the top of the stack until fewer than shrinkPoint / 2 stay idle
    // or the total reaches minObjCount. With shrinkPoint 50, minimum 25, 60 objects and 51 idle,
    // 27 are destroyed, leaving 24 idle and 33 in all.
    int midPonitNum = shrinkPoint / 2;
    while (idleKeyStack.Count > 0)
    {
      int key = idleKeyStack.Pop();
      DestroyOneObject(key);

      if (idleObjCount < midPonitNum)
        break;
      if (curObjCount <= minObjCount)
        break;
    }
    if(PoolShrinked!=null)
    { 
      PoolShrinked();
    }
  }





  public void Dispose()
  {    
    // Keys are copied first because DestroyOneObject removes entries from objMap during the loop.
    foreach (int key in new List<int>(objMap.Keys))
    {
        DestroyOneObject(key);
    }
    objMap.Clear();
    idleKeyStack.Clear();
    

  }


}
