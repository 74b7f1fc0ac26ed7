/// <summary>
/// WINDOWS is 0; ANDROID jumps to 3, then IPHONE 4, IPAD 5, UNKNOW 6.
/// </summary>
public enum Platform
{
	WINDOWS,
	ANDROID = 3,
	IPHONE,
	IPAD,
	UNKNOW
}
