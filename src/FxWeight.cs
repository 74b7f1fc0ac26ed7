/// <summary>
/// Four effect categories, numbered 0 to 3 in declaration order.
/// </summary>
public enum FxWeight
{
	DontDestroyOnLoad,
	DestroyOnLoad,
	UI,
	MainUI
}
