/*
 * Pairs a user name with a login status, both held as strings.
 */
namespace TELRORIX.Entity
{
    public class UserLogin
    {
        public string UserName { get; set; }
        public string LoginStatus { get; set; }
    }
}
