/// <summary>
/// Tri-state value: False maps to 0, True to 1 and Default to 2.
/// </summary>
public enum EAnimCrossFadeType
{
	Default = 2,
	True = 1,
	False = 0
}
