using System.Collections.Generic;

/// <summary>
/// One prop of a scene (JSON, read with LitJson: numbers are doubles). Props of type "gear" are
/// loaded at once, the others when the area of interest reaches them; hashkey is the AOI id.
/// attachedScript lists the GearParent scripts to add to nodes of the scene root.
/// </summary>
public class ScenePrefabInfo
{
    public string prefabName;
    public string prefabType;
    public int hashkey;
    public double prefabPosition_x;
    public double prefabPosition_y;
    public double prefabPosition_z;
    public double prefabRotation_x;
    public double prefabRotation_y;
    public double prefabRotation_z;
    public double prefabRotation_w = 1;
    public double prefabScale_x = 1;
    public double prefabScale_y = 1;
    public double prefabScale_z = 1;
    public Dictionary<string, AttachedScriptInfo> attachedScript;
}
