/// <summary>
/// Void, parameterless callback type; IObjectPool uses it for both pool events.
/// </summary>
public delegate void CallBackObjPool();
