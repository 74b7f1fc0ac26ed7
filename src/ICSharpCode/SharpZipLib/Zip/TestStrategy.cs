/*
 * Two choices: FindFirstError at 0 or FindAllErrors at 1.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum TestStrategy
	{
		FindFirstError,
		FindAllErrors,
	}
}
