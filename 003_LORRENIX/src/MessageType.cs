namespace LORRENIX
{
	/// <summary>
	/// Type of message box.
	/// OK: Ok button.
	/// YesNo: Yes and No button.
	/// OKCancel: Ok and Cancel button.
	/// RetryCancel: Retry and Cancel button.
	/// YesNoCancel: Yes, No and Cancel button.
	/// AbortRetryIgnore: Abort, Retry and Ignore button
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// Implicit values run from zero in this order; inserting a member shifts all later ones.
		/// </summary>
		OK,
		YesNo,
		OKCancel,
		RetryCancel,
		YesNoCancel,
		AbortRetryIgnore,
	};
}
