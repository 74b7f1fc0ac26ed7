namespace ICSharpCode.SharpZipLib.Zip
{
	// Defines how custom data is presented for <see cref="ZipExtraData.TaggedData">tagged data</see>.
	// <seealso>ZipExtraData</seealso>
	public interface ITaggedData
	{
		/// <summary>
		/// A short, matching the 16-bit header ID of zip extra fields.
		/// </summary>
		short TagID { get; }
		
		void SetData(byte[] data, int offset, int count);
		
		byte[] GetData();
	}
}
