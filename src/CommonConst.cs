/*
 * Holds process-wide constants: layer indices looked up by name when the class is first used, and
 * two shared string buffers.
 */
using System.Text;
using UnityEngine;

public class CommonConst
{
    /// <summary>
    /// LayerMask.NameToLayer returns -1 for a layer name not defined in the project settings, so
    /// each of these fields can be -1.
    /// </summary>
    public static int DefaultLayer   = LayerMask.NameToLayer( "Default" );
    public static int UILayer        = LayerMask.NameToLayer( "UI"    );
    public static int UIUpLayer      = LayerMask.NameToLayer("UI_UP");
    public static int UIDownLayer    = LayerMask.NameToLayer("UI_DOWN");
    public static int UIUp2Layer = LayerMask.NameToLayer("UI_UP_2");
    public static int UIDown2Layer = LayerMask.NameToLayer("UI_DOWN_2");
    public static int TerrainLayer   = LayerMask.NameToLayer( "Terrain" );
    public static int UserLayer      = LayerMask.NameToLayer( "User"   );
    public static int PlayerLayer    = LayerMask.NameToLayer( "Player" );
    public static int MonsterLayer   = LayerMask.NameToLayer( "Monster" );
    public static int NpcLayer       = LayerMask.NameToLayer("NPC");
    public static int ItemLayer      = LayerMask.NameToLayer("ItemObject");
    public static int AvatarLayer    = LayerMask.NameToLayer("Avatar");
    public static int EffectLayer    = LayerMask.NameToLayer( "Effect" );
    public static int AttachEffectLayer = LayerMask.NameToLayer( "AttachEffect" );
    public static int SceneEffectLayer = LayerMask.NameToLayer( "SceneEffect" );
    public static int AirWallLayer = LayerMask.NameToLayer( "AirWall" );
    public static int UI3DLayer = LayerMask.NameToLayer("UI_3D");
    public static int ShadowOnlyLayer = LayerMask.NameToLayer("Shadow_Only");
    public static int WaterLayer = LayerMask.NameToLayer("Water");

    /// <summary>
    /// Both builders are static and shared by every user, so text left by one caller is still there
    /// for the next unless it is cleared first; 400 is only their starting capacity.
    /// </summary>
    public static StringBuilder StringBuffer    = new StringBuilder( 400 );
    public static StringBuilder LogStringBuffer = new StringBuilder( 400 );
}
