/*
 * Same signature as CompletedFileHandler: a sender object and ScanEventArgs.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
}
