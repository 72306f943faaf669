namespace LORRENIX
{
    /// <summary>
	/// The type of user setting .ini
    /// </summary>
    enum USERSETTINGTYPE
    {

        /// <summary>
        /// Implicit values from zero; reordering changes which setting a stored number selects.
        /// </summary>
        DASH_SETTING,
        SCAN_SETTING_DEFAULT,
        SCAN_SETTING_FAVORITE,
    };
}
