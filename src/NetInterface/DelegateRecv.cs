/*
 * Cdecl callback for native code receiving a net id, a native pointer to the message and its
 * length.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace NetInterface
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void DelegateRecv(uint netid, IntPtr msg, int length);
}
