namespace belnevia.PrinterExtension.Properties {
    /// <summary>
    ///   Strings for nl-NL, in the same form as the other Resources_xx_XX classes.
    /// </summary>
    public class Resources_nl_NL {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources_nl_NL() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("belnevia.PrinterExtension.Properties.Resources_nl-NL", typeof(Resources_nl_NL).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatisch.
        /// </summary>
        public static string String_Auto {
            get {
                return ResourceManager.GetString("String_Auto");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uit.
        /// </summary>
        public static string String_Off {
            get {
                return ResourceManager.GetString("String_Off");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aan.
        /// </summary>
        public static string String_On {
            get {
                return ResourceManager.GetString("String_On");
            }
        }
    }
}
