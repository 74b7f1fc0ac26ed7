/*
 * Builds ZipEntry objects for files or directories, optionally consulting the file system, and
 * exposes a settable INameTransform.
 */
using ICSharpCode.SharpZipLib.Core;

namespace ICSharpCode.SharpZipLib.Zip
{
	public interface IEntryFactory
	{
		ZipEntry MakeFileEntry(string fileName);
		ZipEntry MakeFileEntry(string fileName, bool useFileSystem);

		ZipEntry MakeDirectoryEntry(string directoryName);

		ZipEntry MakeDirectoryEntry(string directoryName, bool useFileSystem);

		INameTransform NameTransform { get; set; }
	}
}
