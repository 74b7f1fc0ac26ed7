/*
 * Supplies a Stream for a ZipEntry, given that entry and a name.
 */
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	public interface IDynamicDataSource
	{
		Stream GetSource(ZipEntry entry, string name);
	}
}
