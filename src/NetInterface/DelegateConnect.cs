/*
 * Cdecl callback for native code, carrying a success flag, a handle, a net id, an IP as uint and a
 * port.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace NetInterface
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void DelegateConnect(bool is_suc, int handle, uint net_id, uint ip, ushort port);
}
