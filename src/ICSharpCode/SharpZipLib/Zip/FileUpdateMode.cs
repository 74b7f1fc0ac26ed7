namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Safe is 0, so it is the default mode.
	/// </summary>
	public enum FileUpdateMode
	{
		Safe, // Perform complete safe updates using a temporary file
		Direct, // Perform direct updates for existing files if they are seekable
	}
}
