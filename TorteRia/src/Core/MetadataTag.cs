namespace TorteRia.Core
{
	/// <summary>
	/// Metadata tags: four-character codes held in a uint, the first character in the high byte.
	/// </summary>
	public class MetadataTag
	{
		/// <summary>The tag of an entry that holds no metadata, "free".</summary>
		public static readonly uint FREESPACE = MAKETAG('f', 'r', 'e', 'e');

		public static uint MAKETAG(char c0, char c1, char c2, char c3)
		{
			return ((uint)(byte)c0 << 24) | ((uint)(byte)c1 << 16) | ((uint)(byte)c2 << 8) | (byte)c3;
		}

		/// <summary>
		/// "Free space" for FREESPACE; any other tag is described by its four characters.
		/// </summary>
		public static string getDescription(uint tag)
		{
			if (tag == FREESPACE) return "Free space";
			return new string(new[] { (char)(tag >> 24), (char)((tag >> 16) & 0xFF), (char)((tag >> 8) & 0xFF), (char)(tag & 0xFF) });
		}
	}
}
