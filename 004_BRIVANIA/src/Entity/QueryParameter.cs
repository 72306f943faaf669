namespace BRIVANIA.Entity
{
    /// <summary>
    /// One name=value pair of a request's query string (already escaped).
    /// </summary>
    public class QueryParameter
    {
        public const string NAME_ID = "id";
        public const string VALUE_CONTAINER = "container";
        public const string VALUE_CONTENT = "content";
        public const string VALUE_ATTR = "attr";

        public QueryParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
