using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Scene summary read by SceneLoadForCut from the "{scene}_info" asset of the scene data bundle:
/// the component types whose bundles the scene needs and the transform of the scene prefab.
/// </summary>
[ProtoContract]
public class SceneModelInfo
{
    [ProtoMember(1)] public List<string> modelDependType = new List<string>();
    [ProtoMember(2)] public float modelPosition_x;
    [ProtoMember(3)] public float modelPosition_y;
    [ProtoMember(4)] public float modelPosition_z;
    [ProtoMember(5)] public float modelRotation_x;
    [ProtoMember(6)] public float modelRotation_y;
    [ProtoMember(7)] public float modelRotation_z;
    [ProtoMember(8)] public float modelRotation_w;
    [ProtoMember(9)] public float modelScale_x;
    [ProtoMember(10)] public float modelScale_y;
    [ProtoMember(11)] public float modelScale_z;
}
