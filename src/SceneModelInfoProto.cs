using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// One node of a scene's model tree (a "Model" instance of a mesh, or an "EmptyGameObject" group).
/// Positions are world values. sceneModelInfoList stays null for a leaf: SceneModelAoiManagerr
/// tells leaves from groups by null. The tag numbers are the wire format of the scene data file.
/// </summary>
[ProtoContract]
public class SceneModelInfoProto
{
    [ProtoMember(1)] public string name;
    [ProtoMember(2)] public string type;
    [ProtoMember(3)] public string mat;
    [ProtoMember(4)] public int layer;
    [ProtoMember(5)] public int lmindex;
    [ProtoMember(6)] public float px;
    [ProtoMember(7)] public float py;
    [ProtoMember(8)] public float pz;
    [ProtoMember(9)] public float rx;
    [ProtoMember(10)] public float ry;
    [ProtoMember(11)] public float rz;
    [ProtoMember(12)] public float rw;
    [ProtoMember(13)] public float sx;
    [ProtoMember(14)] public float sy;
    [ProtoMember(15)] public float sz;
    [ProtoMember(16)] public float loffsetx;
    [ProtoMember(17)] public float loffsety;
    [ProtoMember(18)] public float loffsetz;
    [ProtoMember(19)] public float loffsetw;
    [ProtoMember(20)] public List<SceneModelInfoProto> sceneModelInfoList;
}
