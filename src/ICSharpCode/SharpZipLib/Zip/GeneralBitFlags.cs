/*
 * Flags over the 16-bit ZIP general purpose field, one bit per member except Method, which covers
 * two bits with the mask 0x0006.
 */
using System;

namespace ICSharpCode.SharpZipLib.Zip
{
	[Flags]
	public enum GeneralBitFlags
	{
		Encrypted = 0x0001,
		Method = 0x0006,
		Descriptor = 0x0008,
		ReservedPKware4 = 0x0010,
		Patched = 0x0020,
		StrongEncryption = 0x0040,
		Unused7 = 0x0080,
		Unused8 = 0x0100,
		Unused9 = 0x0200,
		Unused10 = 0x0400,
		UnicodeText = 0x0800,
		EnhancedCompress = 0x1000,
		HeaderMasked = 0x2000,
		ReservedPkware14 = 0x4000,
		ReservedPkware15 = 0x8000
	}
}
