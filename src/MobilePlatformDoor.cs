/*
 * Holds three local positions for a platform door, registers a setter for each under a string key
 * with the GearParent base, and reports those same keys as the Vector3 properties to save. The
 * Change methods snap the transform to one stored position.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
public class MobilePlatformDoor : GearParent
{
    /// <summary>
    /// 开门状态
    /// </summary>
    public Vector3 beginGo = Vector3.zero;
    /// <summary>
    /// 关门
    /// </summary>
    public Vector3 beginBack = new Vector3(0f, 100f, 0f);

    /// <summary>
    /// 移动中
    /// </summary>
    public Vector3 moving = Vector3.zero;

    /// <summary>
    /// Uses the same three keys that GetNeedSaveVector3Prop returns.
    /// </summary>
    public override void Init()
    {
        RegisterVector3PropFun("beginGo", SetBeginGo);
        RegisterVector3PropFun("beginBack", SetBeginBack);
        RegisterVector3PropFun("moving", SetMovePoint);
    }
    /// <summary>
    /// Empty arrays mean this door has no float, int or bool properties to save.
    /// </summary>
    public override string[] GetNeedSaveFloatProp()
    {
        return new string[] { };
    }

    public override string[] GetNeedSaveIntProp()
    {
        return new string[] { };
    }

    public override string[] GetNeedSaveBoolProp()
    {
        return new string[] { };
    }

    public override string[] GetNeedSaveVector3Prop()
    {
        return new string[] { "beginGo", "beginBack", "moving" };
    }
    public void SetBeginGo(Vector3 value)
    {
        beginGo = value;
    }
    public void SetBeginBack(Vector3 value)
    {
        beginBack = value;
    }
    public void SetMovePoint(Vector3 value)
    {
        moving = value;
    }
    /// <summary>
    /// Start sets ID to 0 each time it runs.
    /// </summary>
    void Start()
    {
        ID = 0;
        gearType = "MobilePlatformDoor";
    }

    /// <summary>
    /// Sets localPosition directly, so the door jumps relative to its parent with no interpolation.
    /// </summary>
    public void ChangeBeginGo()
    {
        this.transform.localPosition = beginGo;
    }
    public void ChangeBeginBack()
    {
        this.transform.localPosition = beginBack;
    }
    public void ChangeMoving()
    {
        this.transform.localPosition = moving;
    }

}
