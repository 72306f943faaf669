namespace LORRENIX
{
	/// <summary>
	/// The platform type.
	/// x86 32-bit.
	/// ARM.
	/// x64 64-bit.
	/// IA64.
	/// </summary>
	public enum Platform
	{
		/// <summary>
		/// x86 is zero by default; Unknown comes last rather than first.
		/// </summary>
		x86,
		ARM,
		x64,
		IA64,
		Unknown,
	};
}
