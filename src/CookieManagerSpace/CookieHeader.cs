/*
 * Three-integer header record: a fourcc tag, a version number and a raw file size.
 */
namespace CookieManagerSpace
{
	public struct CookieHeader
	{
		public int fourcc;
		public int version;
		public int raw_file_size;
	}
}
