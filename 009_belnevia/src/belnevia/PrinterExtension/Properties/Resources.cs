namespace belnevia.PrinterExtension.Properties {
    /// <summary>
    ///   The strings of the default culture, en-US, for every UI culture that ResourceSelector
    ///   does not name. Same form as the Resources_xx_XX classes, read through ResourceLoader.
    /// </summary>
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("belnevia.PrinterExtension.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string String_Auto {
            get {
                return ResourceManager.GetString("String_Auto");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        public static string String_Off {
            get {
                return ResourceManager.GetString("String_Off");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        public static string String_On {
            get {
                return ResourceManager.GetString("String_On");
            }
        }
    }
}
