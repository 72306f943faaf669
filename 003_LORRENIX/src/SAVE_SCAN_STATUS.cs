namespace LORRENIX
{
	/// <summary>
	/// Stutus after session scan save in file.
	/// </summary>
	public enum SAVE_SCAN_STATUS
	{
		/// <summary>
		/// Size file saved success.
		/// </summary>
		SAVE_SCAN_SUCCESS,
		/// <summary>
		/// Size file saved error.
		/// </summary>
		SAVE_SCAN_ERROR,
		/// <summary>
		/// Full disk space error.
		/// </summary>
		FULL_DISK_SPACE,
		/// <summary>
		/// Not enough space error.
		/// </summary>
		NOT_ENOUGH_SPACE,
		/// <summary>
		/// Permisson, access creating folder error.
		/// </summary>
		PERMISSION,
		/// <summary>
		/// Other error.
		/// </summary>
		OTHER
	};
}
