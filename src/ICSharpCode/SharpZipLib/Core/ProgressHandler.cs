/*
 * Void handler signature taking a sender object and a ProgressEventArgs argument.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
