/*
 * Same signature as DirectoryFailureHandler: a sender plus ScanFailureEventArgs, no return.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
}
