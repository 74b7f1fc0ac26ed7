/*
 * Void handler signature taking a sender object and a DirectoryEventArgs argument.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
