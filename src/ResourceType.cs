/// <summary>
/// Three resource kinds numbered 0 to 2: atlas, icon and texture.
/// </summary>
public enum ResourceType
{
	Type_Atlas,
	Type_Icon,
	Type_Texture
}
