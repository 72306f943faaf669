/*
 * Lists operating system versions as an enum whose members take implicit values counting up from
 * zero in declaration order.
 */
namespace LORRENIX
{
	/// <summary>
	/// Various versions of the operating system.
	/// </summary>
	public enum OS_SYSTEM
	{
		/// <summary>
		/// First member, so zero and the default.
		/// </summary>
		UN_KNOWN,
		WINDOWS_31,
		WINDOWS_CE,
		WINDOWS_95_OSR2,
		WINDOWS_95,
		WINDOWS_98_SECOND_EDITION,
		WINDOWS_98,
		WINDOWS_ME,
		WINDOWS_NT_351,
		WINDOWS_NT_40,
		WINDOWS_NT_40_SERVER,
		WINDOWS_2000,
		WINDOWS_XP,
		WINDOWS_SERVER_2003,
		WINDOWS_SERVER_2003_R2,
		WINDOWS_VISTA,
		WINDOWS_SERVER_2008,
		WINDOWS_SERVER_2008_R2,
		WINDOWS_7,
		WINDOWS_8,
		WINDOWS_SERVER_2012_R2,
	};
}
