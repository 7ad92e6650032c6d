namespace TorteRia.Core
{
	/// <summary>
	/// Window message ids, the message that a NativeMethods.MessageHandler receives. This program
	/// handles no window message itself, so no id is listed.
	/// </summary>
	public enum WM : uint
	{
	}
}
