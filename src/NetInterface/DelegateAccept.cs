/*
 * Parameterless void callback, marshalled with the Cdecl calling convention for native callers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace NetInterface
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void DelegateAccept();
}
