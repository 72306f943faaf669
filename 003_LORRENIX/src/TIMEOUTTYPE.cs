namespace LORRENIX
{
	/// <summary>
	/// The type of timeout in the slow network.
	/// </summary>
	public enum TIMEOUTTYPE
	{
		/// <summary>
		/// These are access information of repository.
		/// </summary>
		WIDGET_REPOSITORY_ACCESS_TIMEOUT,
		/// <summary>
		/// These are download and upload.
		/// </summary>
		BACKUP_TIMEOUT,
		/// <summary>
		/// Printer infomation.
		/// </summary>
		GET_PRINTER_INFO_TIMEOUT,
	}
}
