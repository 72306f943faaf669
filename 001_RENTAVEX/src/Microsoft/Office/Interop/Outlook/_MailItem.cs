/*
 * Embedded Outlook mail-item members: subject and body as BSTR strings, the attachment collection,
 * and Display with an optional VARIANT Modal. Each DispId must match Outlook's type library.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook;

[ComImport]
[Guid("00063034-0000-0000-C000-000000000046")]
[TypeIdentifier]
public interface _MailItem
{
	Attachments Attachments
	{
		[DispId(63509)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	string Body
	{
		[DispId(37120)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[DispId(37120)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	string Subject
	{
		[DispId(55)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[DispId(55)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[DispId(61606)]
	void Display([In][Optional][MarshalAs(UnmanagedType.Struct)] object Modal);
}
