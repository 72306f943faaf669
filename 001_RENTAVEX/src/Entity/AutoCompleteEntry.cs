/*
 * Pairs a display name with keywords for auto-complete matching; ToString returns the display
 * name. The keyword fallback is built on the first read of KeywordStrings and then stored. After
 * that, a changed DisplayName is not reflected: for "Alpha" renamed to "Beta" after a read, the
 * keywords stay {"Alpha"}.
 */
using System.ComponentModel;

namespace RENTAVEX.Entity
{
    public class AutoCompleteEntry
    {
        private string[] keywordStrings;
        private string displayString;

        public string[] KeywordStrings
        {
            get
            {
                if (this.keywordStrings == null || this.keywordStrings.Length == 0)
                {
                    this.keywordStrings = new string[] { this.displayString };
                }
                return this.keywordStrings;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.displayString;
            }
            set
            {
                this.displayString = value;
            }
        }

        /// <summary>
        /// Passing no keywords, or null, falls back to the display name.
        /// </summary>
        public AutoCompleteEntry(string name, params string[] keywords)
        {
            this.displayString = name;
            this.keywordStrings = keywords;
        }

        public override string ToString()
        {
            return this.displayString;
        }
    }
}
