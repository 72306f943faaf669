/*
 * Operator strings for equal, less than, less or equal, greater, and greater or equal.
 */
namespace TELRORIX.Entity
{
    public static class Include
    {
        public const string EQ = "eq";
        public const string LT = "lt";
        public const string LTEQ = "lteq";
        public const string GT = "gt";
        public const string GTEQ = "gteq";
    }
}
