using System.Collections.Generic;

/// <summary>
/// A script to add to the node GameObjectPathName (relative to the scene root) of a scene prop,
/// with the property values to set on it (GearParent.Set*PropValue).
/// </summary>
public class AttachedScriptInfo
{
    public class Vector3Value
    {
        public double x;
        public double y;
        public double z;
    }

    public string GameObjectPathName;
    public string scriptName;
    public Dictionary<string, double> floatProp = new Dictionary<string, double>();
    public Dictionary<string, int> intProp = new Dictionary<string, int>();
    public Dictionary<string, bool> boolProp = new Dictionary<string, bool>();
    public Dictionary<string, Vector3Value> vector3Prop = new Dictionary<string, Vector3Value>();
}
