/*
 * Embedded Outlook interop type exposing only an attachment's DisplayName, marshaled as a BSTR in
 * both directions.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook;

[ComImport]
[Guid("00063007-0000-0000-C000-000000000046")]
[TypeIdentifier]
public interface Attachment
{
	string DisplayName
	{
		[DispId(12289)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[DispId(12289)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}
}
