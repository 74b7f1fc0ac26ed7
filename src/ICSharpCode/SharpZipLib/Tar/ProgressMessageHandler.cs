/*
 * Void callback receiving a TarArchive, a TarEntry and a text message.
 */
namespace ICSharpCode.SharpZipLib.Tar
{
	public delegate void ProgressMessageHandler(
		TarArchive archive, 
		TarEntry entry,
		string message);
}
