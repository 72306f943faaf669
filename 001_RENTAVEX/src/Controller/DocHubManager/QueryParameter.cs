/*
 * Name/value pair for query strings, with shared parameter names and two helpers that format pairs
 * as quoted text.
 */
using System.Windows;

using RENTAVEX.Entity;
using RENTAVEX.Controller.DocHubManager;
using TELRORIX;

namespace RENTAVEX.Controller.DocHubManager
{
    public class QueryParameter
    {
        public static readonly string NAME_ID = "id";
        public static readonly string NAME_SERIVCE = "service";
        public static readonly string NAME_CONTAINER_SCOPE = "containter_scope";
        public static readonly string NAME_DEVICE_ID = "device_id";
        public static readonly string NAME_VENDER_ID = "vender_id";
        public static readonly string NAME_LANGUAES = "languages";
        public static readonly string NAME_PART = "part";
        public static readonly string VALUE_CONTENT = "content";
        public static readonly string VALUE_CONTAINER = "container";

        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Both strings are stored exactly as given; ClouldService.AddQueryParameter does the
        /// escaping before it builds one of these.
        /// </summary>
        public QueryParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        /// <summary>
        /// Joins pairs with commas and wraps each value in single quotes, so (id, 5) and (part,
        /// content) give id='5',part='content'. With no pairs, the result is an empty string.
        /// </summary>
        public static string ToValueMulti(params QueryParameter[] parameters)
        {
            string result = string.Empty;

            foreach (QueryParameter query in parameters)
            {
                if (!string.IsNullOrEmpty(result))
                    result += ",";

                result += string.Format("{0}{1}'{2}'", query.Name, "=", query.Value);
            }

            return result;
        }

        /// <summary>
        /// Adds the prefix 'attr:', so name id with value 5 gives attr:id='5'.
        /// </summary>
        public static string ToValueAttr(QueryParameter query)
        {
            return string.Format("attr{0}{1}{2}'{3}'", ":", query.Name, "=", query.Value);
        }
    }
}
