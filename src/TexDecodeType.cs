/// <summary>
/// Two decode types, 0 and 1; PNG and Jpg2Png both alias JPG2PNG.
/// </summary>
[DoNotToLua]
public enum TexDecodeType
{
	JPG2PNG,
	RGB565,
	PNG = JPG2PNG,
	Jpg2Png = JPG2PNG
}
