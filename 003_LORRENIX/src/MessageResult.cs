namespace LORRENIX
{
	/// <summary>
	/// The result of message form.
	/// </summary>
	public enum MessageResult
	{
		/// <summary>
		/// This is OK button.
		/// </summary>
		OK,
		/// <summary>
		/// This is Yes button.
		/// </summary>
		Yes,
		/// <summary>
		/// This is No button.
		/// </summary>
		No,
		/// <summary>
		/// This is Cancel button.
		/// </summary>
		Cancel,
		/// <summary>
		/// This is Retry button.
		/// </summary>
		Retry,
		/// <summary>
		/// This is Abort button.
		/// </summary>
		Abort,
		/// <summary>
		/// This is Ignore button.
		/// </summary>
		Ignore
	}
}
