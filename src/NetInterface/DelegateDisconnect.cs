/*
 * Cdecl callback for native code that receives only a single uint net id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace NetInterface
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void DelegateDisconnect(uint netid);
}
