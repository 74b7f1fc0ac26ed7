public class Singleton<T> where T : class,new()
{
    /// <summary>
    /// 泛型结合约束; 'T'必须要有公开(public)的空构造.
    /// The generic class constraint;  'T' must have a public empty constructor.
    /// </summary>
    static T _Instance;
    /// <summary>
    /// single object; only one object in the process
    /// </summary>
    static public T Instance { get { if (_Instance == null) _Instance = new T(); return _Instance; } }

    static public T GetInstance()
    {
        if (_Instance == null) _Instance = new T();
        return _Instance;
    }

    /// <summary>
    /// Returns the existing instance only for index 0 and never creates one. Any other index gives
    /// null.
    /// </summary>
    static public T GetInstance(int i)
    {
        if (i < 0 || i >= 1) return null;
        return _Instance;
    }

    static public void CreateInstance()
    {
        if (_Instance == null) _Instance = new T();
    }

    static public void DestroyInstance()
    {
        // Only drops the reference. The next Instance or GetInstance call creates a new object.
        if (_Instance != null)
            _Instance = null;
    }
}
