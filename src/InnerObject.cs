/*
 * A protobuf-net contract with five tagged properties, plus a ToString that writes their values as
 * indented text.
 */
using System;
using System.Text;
using ProtoBuf;

[ProtoContract]
public class InnerObject {

    [ProtoMember(1)]
    public string Attr1 { get; set; }

    [ProtoMember(2)]
    public DateTime Attr2 { get; set; }

    [ProtoMember(3)]
    public bool Attr3 { get; set; }

    /// <summary>
    /// Tags 6 and 9 are out of order on purpose as wire numbers; changing any tag breaks reading
    /// data serialized under the old numbers.
    /// </summary>
    [ProtoMember(6)]
    public byte Attr4 { get; set; }

    [ProtoMember(9)]
    public sbyte Attr5 { get; set; }

    public override string ToString()
    {
        return new StringBuilder("{\r\n")
           .Append("      Attr1: \"").Append(Attr1).Append("\",\r\n")
           .Append("      Attr2: \"").Append(Attr2.ToString("yyyy-MM-dd")).Append("\",\r\n")
           .Append("      Attr3: ").Append(Attr3).Append(",\r\n")
           .Append("      Attr4: ").Append(Attr4).Append(",\r\n")
           .Append("      Attr5: ").Append(Attr5).Append("\r\n")
           .Append("   }")
           .ToString();
    }
}
