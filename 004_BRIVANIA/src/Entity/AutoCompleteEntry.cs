namespace BRIVANIA.Entity
{
    /// <summary>
    /// Represents an entry in an AutoCompleteBox. Each entry has a display
    /// name and a set of keywords used to find it. For example, a city's name
    /// could be the Display Name and the city's name, state, country, and
    /// population could all be keywords.
    /// </summary>
    public class AutoCompleteEntry
    {
        /// <summary>
        /// The set of keywords used to find this entry
        /// </summary>
        private string[] keywordStrings;
        /// <summary>
        /// The name to show in the AutoCompleteBox dropdown
        /// </summary>
        private string displayString;

        /// <summary>
        /// Gets the set of keywords used to find this entry. This does not
        /// return a copy so any changes made to the array are reflected in this entry.
        /// </summary>
        /// <returns>The keywords used find this entry.</returns>
        public string[] KeywordStrings
        {
            // When no keywords were given, the display name becomes the only keyword. The array is
            // cached on first read, so a later DisplayName change does not update it.
            get
            {
                // Make it easy for simple Auto Complete Entries. Simply watch their
                // Display Name
                if (keywordStrings == null || keywordStrings.Length == 0)
                {
                    keywordStrings = new string[] { displayString };
                }

                return keywordStrings;
            }
        }

        /// <summary>
        /// Gets or sets the name to show in the AutoCompleteBox dropdown.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayString;
            }
            set
            {
                displayString = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoCompleteEntry(string name, params string[] keywords)
        {
            displayString = name;
            // Stores the caller's params array itself. Passing no keywords gives an empty array
            // rather than null, which the getter treats the same as null.
            keywordStrings = keywords;
        }

        public override string ToString()
        {
            return displayString;
        }
    }
}
