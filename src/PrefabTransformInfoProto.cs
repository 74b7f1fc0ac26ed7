using ProtoBuf;

/// <summary>
/// Placement of one scene effect: effect name, AOI id (hashkey) and world transform. The tag
/// numbers are the wire format of the scene data file.
/// </summary>
[ProtoContract]
public class PrefabTransformInfoProto
{
    [ProtoMember(1)] public string name;
    [ProtoMember(2)] public int hashkey;
    [ProtoMember(3)] public float px;
    [ProtoMember(4)] public float py;
    [ProtoMember(5)] public float pz;
    [ProtoMember(6)] public float rx;
    [ProtoMember(7)] public float ry;
    [ProtoMember(8)] public float rz;
    [ProtoMember(9)] public float rw;
    [ProtoMember(10)] public float sx;
    [ProtoMember(11)] public float sy;
    [ProtoMember(12)] public float sz;
}
