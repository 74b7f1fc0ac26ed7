using System;
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	// Directive for how the Archive needs to handle considering the underlying archive storage.
	// If say a disk is being used it is safest to chose <see>ICSharpCode.SharpZipLib.Zip.FileUpdateMode.Safe</see>
	// If say an in-memory stream is being used <see>ICSharpCode.SharpZipLib.Zip.FileUpdateMode.Direct</see> may be better.
	// <seealso>IArchiveStorage</seealso>
	public interface IArchiveStorage
	{
		/// <summary>
		/// Tells the archive whether to work through a temporary copy or update in place.
		/// </summary>
		FileUpdateMode UpdateMode { get; }

		/// <summary>
		/// Safe updates need this together with MakeTemporaryCopy. Direct updates use
		/// OpenForDirectUpdate.
		/// </summary>
		Stream GetTemporaryOutput();
		
		Stream ConvertTemporaryToFinal();
		
		// Make a temporary copy of the original stream to allow existing data to be copied.<p>
		// This is required for 'Safe' compatible updates.
		Stream MakeTemporaryCopy(Stream stream);
		
		// return a stream suitable for performing direct updates on the original source.
		// <remarks>
		// This is preferred over a safe mechanism if available.  A <see>NullReferenceException</see>
		// is generated if a direct update stream is not available.
		// </remarks>
		Stream OpenForDirectUpdate(Stream stream);
		
		void Dispose();
	}
}
