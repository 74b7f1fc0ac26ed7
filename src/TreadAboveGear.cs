/*
 * A trigger zone that calls Lua callbacks when the main role steps on it and off it.
 * OnTriggerEnter calls onTreadStart only while triggleEnable is true. OnTriggerExit calls
 * onTreadEnd on every main-role exit and resets triggleEnable to is_repetition, so with repetition
 * turned off the start callback fires only on the first entry.
 */
using LuaInterface;

public class TreadAboveGear : GearParent
{
    private bool is_repetition = true;
    public LuaFunction onTreadStart;
    public LuaFunction onTreadEnd;

    void Start()
    {
        gearType = "TreadAboveGear";
        triggleEnable = true;
    }

    void OnDestroy()
    {
        
    }

    public void SetRepetion(bool repetition)
    {
        this.is_repetition = repetition;
    }

    public void SetCallBack(LuaFunction start_callback,LuaFunction end_callback)
    {
        this.onTreadStart = start_callback;
        this.onTreadEnd = end_callback;
    }

    void OnTriggerEnter(UnityEngine.Collider other)
    {
        ModelData modelData = ModelDataManager.GetInstance().GetModelDataByObject(other.gameObject);

        if (modelData.IsMainRole() && triggleEnable && onTreadStart != null) 
        {
            onTreadStart.Call();
        }
    }

    void OnTriggerExit(UnityEngine.Collider other)
    {
        ModelData modelData = ModelDataManager.GetInstance().GetModelDataByObject(other.gameObject);

        if (modelData.IsMainRole())
        {
            triggleEnable = is_repetition;

            if (onTreadEnd != null)
            {
                onTreadEnd.Call();
            }
        }
    }
}
