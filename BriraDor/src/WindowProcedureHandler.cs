/*
 * Defines a callback shaped like a Win32 window procedure, returning IntPtr.
 */
namespace BriraDor
{
	using System;

	public delegate IntPtr WindowProcedureHandler(
			IntPtr hwnd,
			uint uMsg,
			IntPtr wparam,
			IntPtr lparam);
}   // namespace BriraDor
