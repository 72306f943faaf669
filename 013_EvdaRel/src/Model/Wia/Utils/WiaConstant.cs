/*
 * Holds the WIA property ids read by the device wrappers: two fixed ids and two offsets from a
 * private base.
 */
using EvdaRel.Common.Log;

namespace EvdaRel.Model.Wia.Utils
{
    public class WiaConstant
    {
        private static readonly uint WIA_PRIVATE_DEVPROP = 0x00009802;
        public static readonly uint WIAPROP_DESCRIPTION = 4;
        public static readonly uint WIAPROP_NAME = 7;

        /// <summary>
        /// Each private id is the base plus an offset: plus 2 here, plus 6 for the friendly name.
        /// </summary>
        public static readonly uint WIAPROP_MODELNAME = WIA_PRIVATE_DEVPROP + 2;
        public static readonly string WIAPROP_MODELNAME_STR = "Model name";
        public static readonly uint WIAPROP_FRIENDLYNAME = WIA_PRIVATE_DEVPROP + 6;
    }
}
