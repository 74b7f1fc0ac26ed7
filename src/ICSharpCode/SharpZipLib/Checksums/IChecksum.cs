namespace ICSharpCode.SharpZipLib.Checksums {
	/// <summary>
	/// Value is a long, so an unsigned 32-bit checksum fits without turning negative. Update(int)
	/// reads only the low byte.
	/// </summary>
	public interface IChecksum
	{
		// Return the computed checksum value.
		long Value { get; }
		
		// Reset the state of this checksum to the initial state.
		void Reset();
		
		// Update the checksum with the int value.
		//
		// The low order byte is extracted from <paramref>value.paramref</paramref> and treated as a single byte.
		// for more detail see class description
		void Update(int value);
		
		// Update the checksum with an array of bytes.
		void Update(byte[] buffer);
		
		// Update the checksum with the bytes taken from the array.
		// <paramref>buffer</paramref>buffer an array of bytes
		// <paramref>offset</paramref>offset the start of the data used for this update
		// <paramref>count</paramref>count the number of bytes to use for this update
		void Update(byte[] buffer, int offset, int count);
	}
}
