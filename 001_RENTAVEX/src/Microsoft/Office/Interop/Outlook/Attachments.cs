/*
 * Embedded Outlook attachment collection that can be enumerated with foreach. Add sends its
 * arguments as VARIANTs, and the optional ones may be omitted.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook;

[ComImport]
[TypeIdentifier]
[Guid("0006303C-0000-0000-C000-000000000046")]
[DefaultMember("Item")]
public interface Attachments : IEnumerable
{
	[DispId(101)]
	[return: MarshalAs(UnmanagedType.Interface)]
	Attachment Add([In][MarshalAs(UnmanagedType.Struct)] object Source, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Type, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Position, [In][Optional][MarshalAs(UnmanagedType.Struct)] object DisplayName);
}
