/// <summary>
/// Xiaomi push notifications (the JPushHelper of Xiaomi devices). Bound into Lua; no C# caller, and no push
/// service here, so it holds nothing but its singleton access.
/// </summary>
public class MiPushHelper : Singleton<MiPushHelper>
{
}
