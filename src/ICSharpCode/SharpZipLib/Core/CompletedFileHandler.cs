/*
 * Void handler signature taking a sender object and a ScanEventArgs argument.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
}
