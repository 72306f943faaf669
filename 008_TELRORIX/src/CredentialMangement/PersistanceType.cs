/*
 * Persistence scopes stored as uint and starting at 1, so the default value 0 has no name.
 */
namespace TELRORIX.CredentialMangement
{
	public enum PersistanceType : uint
	{
		Session=1,
		LocalComputer=2,
		Enterprise=3,
	}
}
