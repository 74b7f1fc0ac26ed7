/// <summary>
/// Local notice pushes. Bound into Lua; no C# caller and no notification service here, so it has no members.
/// </summary>
public class NoticePush
{
}
