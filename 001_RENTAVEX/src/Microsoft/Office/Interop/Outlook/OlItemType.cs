/*
 * Outlook item kinds with the numeric codes of its type library; numbering jumps from 7 to 11.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook;

[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
public enum OlItemType
{
	olMailItem = 0,
	olAppointmentItem = 1,
	olContactItem = 2,
	olTaskItem = 3,
	olJournalItem = 4,
	olNoteItem = 5,
	olPostItem = 6,
	olDistributionListItem = 7,
	olMobileItemSMS = 11,
	olMobileItemMMS = 12
}
