/*
 * Builds a sample TestObject with a nested InnerObject, serializes it with protobuf-net into a
 * memory stream, writes those bytes to a file under the Unity data folder, then reads the same
 * stream back and logs the result. All of this runs once, from Unity's Start callback.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using ProtoBuf;

public class ProtolBufTest : MonoBehaviour
{
    void Start()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            TestObject obj = new TestObject()
            {
                StringAttr1 = "string 1",
                StringAttr2 = "string 2",
                IntAttr = 300,
                LongAttr = 1,
                DecimalAttr = 34.10091m,
                FloatAttr = 12.3f,
                ArrayAttr = new int[] { 600, -9, 0 },
                ListAttr = new List<string>(){
                        "string 3",
                        "string 5"
                    },
                EmbeddedAttr = new InnerObject()
                {
                    Attr1 = "string 6",
                    Attr2 = new DateTime(2010, 2, 1),
                    Attr3 = false,
                    Attr4 = 8,
                    Attr5 = -63
                }
            };


            Serializer.Serialize(ms, obj);
            ms.Flush();
            // Serialize leaves the position at the end of the stream, so it is reset here for
            // Deserialize to read from the start. ToArray copies the whole stream whatever the
            // position is.
            ms.Position = 0;

            string path = Application.dataPath + "/_Resource/_effect_info.bytes";
            File.WriteAllBytes(path, ms.ToArray());

            Debug.Log("Create scene effect info success!!");

            TestObject obj2 = Serializer.Deserialize<TestObject>(ms);

            Debug.Log(obj2);
        }
    }
}
