/*
 * Scan settings passed by value to the scan module's native entry points, so field order and types
 * must match the native structure exactly. Layout is sequential by default, each bool marshals as
 * a 4-byte BOOL, and both strings go across as pointers to UTF-16 text.
 */
using System.Runtime.InteropServices;

namespace RENTAVEX.Entity
{
    public struct ScanData
    {
        public int iModeInputSource;
        public int lPageSize;
        public int lPageWidth;
        public int lPageHeight;
        public int lOrientation;
        public int lXpos;
        public int lYpos;
        public int lXextent;
        public int lYextent;
        public int lColor;
        public int lFormat;
        public int lBrightness;
        public int lContrast;
        public int lXres;
        public int lYres;
        public int lXresMin;
        public int lYresMin;
        public int lDocumentSize;
        public bool iSSegmentation;
        public bool iSSegmentationAgain;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string DeviceID;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string OutPutPath;

        public bool iSScanAnother;
        public int lScanAnotherIndex;
    }
}
