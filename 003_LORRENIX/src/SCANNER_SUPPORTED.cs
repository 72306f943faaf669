namespace LORRENIX
{
	/// <summary>
	/// This enum indicates for query action on scanner.
	/// Refer to Enum Printer_CommandScan_Get.
	/// GET_COLORS_COMPLETE: Check color status on scanner.
	/// GET_RES_COMPLETE: Check resolution status on scanner.
	/// GET_DOC_FLAT_COMPLETE: Check flatbed document source on scanner.
	/// GET_DOC_FEED_COMPLETE: Check feed document source on scanner.
	/// SCAN_COMPLETE: Scan is success.
	/// </summary>
	public enum SCANNER_SUPPORTED
	{
		/// <summary>
		/// Indicate that will check color on scanner.
		/// </summary>
		GET_COLORS_COMPLETE = -10,
		/// <summary>
		/// Indicate that will check resolution on scanner.
		/// </summary>
		GET_RES_COMPLETE = -11,
		/// <summary>
		/// Indicate that will document flatbed on scanner.
		/// </summary>
		GET_DOC_FLAT_COMPLETE = -12,
		/// <summary>
		/// Indicate that will check document feed on scanner.
		/// </summary>
		GET_DOC_FEED_COMPLETE = -13,
		/// <summary>
		/// Scan action is success.
		/// </summary>
		SCAN_COMPLETE = -15
	}
}
