/*
 * Credential kinds stored as uint and numbered explicitly, from None at 0 to 4.
 */
namespace TELRORIX.CredentialMangement
{
	public enum CredentialType : uint
	{
		None=0,
		Generic=1,
		DomainPassword=2,
		DomainCertificate=3,
		DomainVisiblePassword=4,
	}
}
