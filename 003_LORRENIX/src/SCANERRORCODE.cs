namespace LORRENIX
{
	/// <summary>
	/// Error code of scanning.
	/// MSG_WIA : The scan command were successful.
	/// MSG_WIA_ERROR_OTHER : Error exception other WIA.
	/// MSG_WIA_ERROR_BUSY : Device is busy(Could not make connection with device).
	/// MSG_WIA_ERROR_PAPER_EMPTY : Scanner has no paper.
	/// MSG_WIA_ERROR_OFFLINE : Network is disable.
	/// MSG_WIA_ERROR_DEVICE_COMMUNICATION : Communication is getting wrong.(Connect fail).
	/// MSG_INSUFFICIENT_DISK_SPACE_CONTENT : Disk space is full.
	/// </summary>
	public enum SCANERRORCODE
	{
		/// <summary>
		/// Scan successufull.
		/// </summary>
		MSG_WIA = -1,
		/// <summary>
		/// Other WIA error.
		/// </summary>
		MSG_WIA_ERROR_OTHER = 0,
		/// <summary>
		/// Fail by connect.
		/// </summary>
		MSG_WIA_ERROR_CONNECT = 99,
		/// <summary>
		/// The device was busy.
		/// </summary>
		MSG_WIA_ERROR_BUSY = 6,
		/// <summary>
		/// The device fail by communication.
		/// </summary>
		MSG_WIA_ERROR_DEVICE_COMMUNICATION = 10,
		/// <summary>
		/// The network is lost.
		/// </summary>
		MSG_WIA_ERROR_OFFLINE = 5,
		/// <summary>
		/// The device has no papper.
		/// </summary>
		MSG_WIA_ERROR_PAPER_EMPTY = 3,
		/// <summary>
		/// The disk space is not enough.
		/// </summary>
		MSG_INSUFFICIENT_DISK_SPACE_CONTENT = 7,
	}
}
