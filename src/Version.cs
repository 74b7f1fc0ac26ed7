/// <summary>
/// Holds the engine version number as a compile-time integer constant.
/// </summary>
public class Version
{
    //游戏引擎号
    public const int ENGINE_VERSION = 46850;
}
