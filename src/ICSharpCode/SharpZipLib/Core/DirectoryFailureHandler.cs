/*
 * Void handler signature taking a sender object and a ScanFailureEventArgs argument.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
}
