using Mono.Xml;
using DataCenter;

/// <summary>
/// Declares no members, so instances carry no data or behaviour.
/// </summary>
public class BuffFX
{
}
