/// <summary>
/// Entity kinds numbered from MainRole at 0 to Unknown at 11; Invalid is -1.
/// </summary>
public enum EntityType
{
	Invalid = -1,
	MainRole,
	OtherRole,
	NPC,
	Monster,
	AnimItem,
	Item,
	FX,
	Weapon,
	Mount,
	Pet,
	Wing,
	Unknown
}
