/*
 * Encryption algorithm codes: None is 0, PkzipClassic 1, Unknown 0xffff, and the rest lie between
 * 0x6601 and 0x6801.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum EncryptionAlgorithm
	{
		None = 0,
		PkzipClassic = 0x1,
		Des = 0x6601,
		RC2 = 0x6602,
		TripleDes168 = 0x6603,
		TripleDes112 = 0x6609,
		Aes128 = 0x660e,
		Aes192 = 0x660f,
		Aes256 = 0x6610,
		RC2Corrected = 0x6702,
		Blowfish = 0x6720,
		Twofish = 0x6721,
		RC4 = 0x6801,
		Unknown = 0xffff
	}
}
