namespace CookieManagerSpace
{
	/// <summary>
	/// One cookie record: a name and its checksum values.
	/// </summary>
	public class ContentEntry
	{
		public string name;
		public string value;
		public string value_cloud;
		public string value_local;
	}
}
