/*
 * Holds an entity id and a map id, and Reset sets both back to zero.
 */
using LitJson;

public struct EntitySpawnData
{
    public int mId;//实体ID
    public ushort mMapID;
    public void Reset()
    {
        mId = 0;
        mMapID = 0;
    }
}
