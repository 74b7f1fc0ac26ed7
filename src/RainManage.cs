/// <summary>
/// Rain weather effect. Bound into Lua; no C# caller uses a member of it, so it has none.
/// </summary>
public class RainManage
{
}
