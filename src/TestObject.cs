/*
 * A Protocol Buffers message with nine numbered members, including an int array, a string list and
 * a nested InnerObject, plus a multi-line text dump of its values.
 */
using System.Text;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class TestObject
{
    /// <summary>
    /// Tag numbers, not property names, identify fields on the wire, so changing or reusing a
    /// number breaks the reading of data written with the old numbers.
    /// </summary>
    [ProtoMember(1)]
    public string StringAttr1 { get; set; }

    [ProtoMember(2)]
    public string StringAttr2 { get; set; }

    [ProtoMember(3)]
    public int IntAttr { get; set; }

    [ProtoMember(4)]
    public long LongAttr { get; set; }

    [ProtoMember(5)]
    public decimal DecimalAttr { get; set; }

    [ProtoMember(6)]
    public float FloatAttr { get; set; }

    [ProtoMember(7)]
    public int[] ArrayAttr { get; set; }

    [ProtoMember(8)]
    public IList<string> ListAttr { get; set; }

    [ProtoMember(9)]
    public InnerObject EmbeddedAttr { get; set; }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder()
            .Append("TestObject {\r\n")
            .Append("   StringAttr1: \"").Append(this.StringAttr1).Append("\",\r\n")
            .Append("   StringAttr2: \"").Append(this.StringAttr2).Append("\",\r\n")
            .Append("   IntAttr: ").Append(this.IntAttr).Append(",\r\n")
            .Append("   LongAttr: ").Append(this.LongAttr).Append(",\r\n")
            .Append("   DecimalAttr: ").Append(this.DecimalAttr).Append(",\r\n")
            .Append("   FloatAttr: ").Append(this.FloatAttr).Append(",\r\n");
        // A null array, a null list or a null EmbeddedAttr is left out of the dump entirely.
        if (this.ArrayAttr != null)
        {
            builder.Append("   ArrayAttr: [ ");
            foreach (int value in this.ArrayAttr)
            {
                builder.Append(value).Append(", ");
            }
            // This drops the trailing ", " after the last element, so an array holding 1 and 2
            // prints as [ 1, 2 ].
            builder.Remove(builder.Length - 2, 2);
            builder.Append(" ],\r\n");
        }
        if (this.ListAttr != null)
        {
            builder.Append("   ListAttr: [ ");
            foreach (string value in this.ListAttr)
            {
                builder.Append('"').Append(value).Append("\", ");
            }
            builder.Remove(builder.Length - 2, 2);
            builder.Append(" ],\r\n");
        }
        if (this.EmbeddedAttr != null)
        {
            // The nested object is rendered through its own ToString.
            builder.Append("   EmbeddedAttr: ").Append(this.EmbeddedAttr.ToString()).Append("\r\n");
        }
        return builder.Append("}").ToString();
    }
}
