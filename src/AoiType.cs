/// <summary>
/// Kinds numbered from 1 to 5; AoiCount takes 6, one past ScenePrefab.
/// </summary>
public enum AoiType
{
	MainRole = 1,
	NPC,
	Door,
	SceneEffect,
	ScenePrefab,
	AoiCount
}
