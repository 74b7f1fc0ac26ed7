namespace ICSharpCode.SharpZipLib.Zip
{
	// The method to use with <see cref="ICSharpCode.SharpZipLib.Zip.ZipEntry.IsZip64Forced(bool)">ForceZip64</see>
	// <seealso cref="ICSharpCode.SharpZipLib.Zip.ZipEntry.IsZip64Forced()"></seealso>
	public enum UseZip64
	{
		// Zip64 will not be forced on entries during processing.
		// <remarks>An entry can have this overridden be using <see cref="ICSharpCode.SharpZipLib.Zip.ZipEntry.ForceZip64"></see></remarks>
		Off,
		// Zip64 should always be used.
		On,
		// #ZipLib uses Zip64 as required (only when the source is seekable and has a length).
		// <remarks>This option is the safest to use when folders are being added to an archive.</remarks>
		Dynamic,
	}
}
