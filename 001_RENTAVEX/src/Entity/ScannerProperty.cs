/*
 * Describes scanner settings as PropertyItem objects, each pairing a fixed string key with a Value
 * that starts null and is filled in later. ScannerProperty groups scan settings such as intent,
 * resolution, start pixel, extent, brightness and contrast, plus bed and sheet-feed size keys kept
 * as plain readonly strings. DeviceScannerProperty groups device-level items, from identity and
 * camera-style fields to document handling and page size. Both constructors create every item with
 * its key, so no item is null on a freshly built object, though all can be replaced afterwards.
 */
using System;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Pairs an unchangeable key with an untyped Value that callers fill in and read back.
    /// </summary>
    public class PropertyItem
    {
        /// <summary>
        /// Set only by the constructor and exposed without a setter, so an item's key cannot change
        /// after creation.
        /// </summary>
        private string key;

        public PropertyItem(string key)
        {
            this.key = key;
        }
        public string Key { get { return key; } }
        /// <summary>
        /// Typed as Object, so any reader must cast it; a value never assigned reads as null.
        /// </summary>
        public Object Value { get; set; }
    }

    /// <summary>
    /// Scan-setting items plus size keys; the first nine items use numeric string keys, the last
    /// three use names instead.
    /// </summary>
    public class ScannerProperty
    {
        public PropertyItem WIA_COLOR_SCAN_SETTING { get; set; }
        public PropertyItem WIA_HORIZONTAL_SCAN_RESOLUTION_DPI { get; set; }
        public PropertyItem WIA_VERTICAL_SCAN_RESOLUTION_DPI { get; set; }
        public PropertyItem WIA_HORIZONTAL_SCAN_START_PIXEL { get; set; }
        public PropertyItem WIA_VERTICAL_SCAN_START_PIXEL { get; set; }
        public PropertyItem WIA_HORIZONTAL_SCAN_SIZE_PIXELS { get; set; }
        public PropertyItem WIA_VERTICAL_SCAN_SIZE_PIXELS { get; set; }     
        public PropertyItem WIA_SCAN_BRIGHTNESS_PERCENTS { get; set; }
        public PropertyItem WIA_SCAN_CONTRAST_PERCENTS { get; set; }

        /// <summary>
        /// These bed and sheet-feed keys are readonly instance strings, not PropertyItems, so they
        /// carry no Value, and the constructor below does not use them.
        /// </summary>
        public readonly string WIA_HORIZONTAL_MAX_BED_SIZE = "3074";
        public readonly string WIA_VERTICAL_MAX_BED_SIZE = "3075";
        public readonly string WIA_VERTICAL_MIN_BED_SIZE = "3073";
        public readonly string WIA_HORIZONTAL_MIN_BED_SIZE = "3072";

        public readonly string WIA_HORIZONTAL_MAX_SHEET_FEED_SIZE = "3076";
        public readonly string WIA_VERTICAL_MAX_SHEET_FEED_SIZE = "3077";
        public readonly string WIA_HORIZONTAL_MIN_SHEET_FEED_SIZE = "3104";
        public readonly string WIA_VERTICAL_MIN_SHEET_FEED_SIZE = "3105";
        public PropertyItem WIA_SCAN_MIN_RESOLUTION { get; set; }
        public PropertyItem WIA_SCAN_MAX_PAGE_HORIZONTAL { get; set; }
        public PropertyItem WIA_SCAN_MAX_PAGE_VERTICAL { get; set; }

        /// <summary>
        /// Instance field initializers run before the constructor body, so these three keys are
        /// already set when the constructor reads them.
        /// </summary>
        public readonly string WIA_IPS_XRES = "6147";
        public readonly string WIA_IPS_YRES = "6148";
        public readonly string WIA_CURRENT_INTENT = "6146";

        public ScannerProperty()
        {
            // The color item takes its key from WIA_CURRENT_INTENT and the two resolution items
            // from WIA_IPS_XRES and WIA_IPS_YRES, so editing those fields changes these keys too.
            this.WIA_COLOR_SCAN_SETTING = new PropertyItem(WIA_CURRENT_INTENT);
            this.WIA_HORIZONTAL_SCAN_RESOLUTION_DPI = new PropertyItem(WIA_IPS_XRES);
            this.WIA_VERTICAL_SCAN_RESOLUTION_DPI = new PropertyItem(WIA_IPS_YRES);
            // The remaining setting keys are written as literals here rather than through named
            // fields.
            this.WIA_HORIZONTAL_SCAN_START_PIXEL = new PropertyItem("6149");
            this.WIA_VERTICAL_SCAN_START_PIXEL = new PropertyItem("6150");
            this.WIA_HORIZONTAL_SCAN_SIZE_PIXELS = new PropertyItem("6151");
            this.WIA_VERTICAL_SCAN_SIZE_PIXELS = new PropertyItem("6152");            
            this.WIA_SCAN_BRIGHTNESS_PERCENTS = new PropertyItem("6154");
            this.WIA_SCAN_CONTRAST_PERCENTS = new PropertyItem("6155");
            // Unlike the others, these three keys are names rather than numbers, so code that
            // matches items by Key must use these exact strings.
            this.WIA_SCAN_MIN_RESOLUTION = new PropertyItem("MinRes");
            this.WIA_SCAN_MAX_PAGE_HORIZONTAL = new PropertyItem("MaxHorizontal");
            this.WIA_SCAN_MAX_PAGE_VERTICAL = new PropertyItem("MaxVertical");
        }
    }
    /// <summary>
    /// Device-level counterpart of ScannerProperty: one PropertyItem per device attribute, each
    /// keyed in the constructor.
    /// </summary>
    public class DeviceScannerProperty
    {
        public PropertyItem WIA_SCAN_PAGE_HEIGHT { get; set; }
        public PropertyItem WIA_SCAN_PAGE_WIDTH { get; set; }
        public PropertyItem WIA_SCAN_PAGE_SIZE { get; set; }
        public PropertyItem WIA_SCAN_PAGES { get; set; }
        public PropertyItem WIA_SCAN_VERTICAL_OPTICAL_RESOLUTION { get; set; }
        public PropertyItem WIA_SCAN_HORIZONTAL_OPTICAL_RESOLUTION { get; set; }
        public PropertyItem WIA_SCAN_DOCUMENT_HANDLING_CAPACITY { get; set; }
        public PropertyItem WIA_SCAN_DOCUMENT_HANDLING_SELECT { get; set; }
        public PropertyItem WIA_SCAN_DOCUMENT_HANDLING_STATUS { get; set; }
        public PropertyItem WIA_SCAN_DOCUMENT_HANDLING_CAPABILITES { get; set; }
        public PropertyItem WIA_SCAN_VERTICAL_BED_REGIS { get; set; }
        public PropertyItem WIA_SCAN_HORIZONTAL_BED_REGIS { get; set; }
        public PropertyItem WIA_SCAN_SHEET_FEEDER_REGIS { get; set; }
        public PropertyItem WIA_SCAN_VERTICAL_SEET_FEED_SIZE { get; set; }
        public PropertyItem WIA_SCAN_HORIZONTAL_SHEET_FEED_SIZE { get; set; }
        public PropertyItem WIA_SCAN_VERTICAL_BEDSIZE { get; set; }
        public PropertyItem WIA_SCAN_HORIZONTAL_BEDSIZE { get; set; }
        public PropertyItem WIA_SCAN_POWER_MODE { get; set; }
        public PropertyItem WIA_SCAN_TIMER_VALUE { get; set; }
        public PropertyItem WIA_SCAN_TIMER_MODE { get; set; }
        public PropertyItem WIA_SCAN_TILT_POSITION { get; set; }
        public PropertyItem WIA_SCAN_PAN_POSITION { get; set; }
        public PropertyItem WIA_SCAN_ZOOM_POSITION { get; set; }
        public PropertyItem WIA_SCAN_FOCUS_MANUAL_LIST { get; set; }
        public PropertyItem WIA_SCAN_FOCUS_MODE { get; set; }
        public PropertyItem WIA_SCAN_FLASH_MODE { get; set; }
        public PropertyItem WIA_SCAN_FNUMBER { get; set; }
        public PropertyItem WIA_SCAN_EXPOSURE_TIME { get; set; }
        public PropertyItem WIA_SCAN_EXPOSURE_COMPENSATION { get; set; }
        public PropertyItem WIA_SCAN_EXPOSURE_MODE { get; set; }
        public PropertyItem WIA_SCAN_PICTURE_REMAINING { get; set; }
        public PropertyItem WIA_SCAN_PICTURE_TAKEN { get; set; }
        public PropertyItem WIA_SCAN_DEVICE_TIME { get; set; }
        public PropertyItem WIA_SCAN_CONNECT_STATUS { get; set; }
        public PropertyItem WIA_SCAN_FIRM_WARE_VERSION { get; set; }
        public PropertyItem WIA_SCAN_UI_CLASS_ID { get; set; }
        public PropertyItem WIA_SCAN_REMOTE_DEVICE_ID { get; set; }
        public PropertyItem WIA_SCAN_SERVER { get; set; }
        public PropertyItem WIA_SCAN_NAME { get; set; }
        public PropertyItem WIA_SCAN_DEVICE_ID { get; set; }
        public PropertyItem WIA_SCAN_MANUFACTURER { get; set; }
        public PropertyItem WIA_SCAN_DESCRIPTION { get; set; }
        public PropertyItem WIA_SCAN_TYPE { get; set; }
        public PropertyItem WIA_SCAN_PORT { get; set; }
        public PropertyItem WIA_SCAN_FLATBED_HANDLING { get; set; }

        /// <summary>
        /// Items are created out of declaration order, but each of the properties is assigned
        /// exactly once, so none stays null after construction.
        /// </summary>
        public DeviceScannerProperty()
        {
            this.WIA_SCAN_FLATBED_HANDLING = new PropertyItem("3088");
            this.WIA_SCAN_DEVICE_ID = new PropertyItem("2");
            this.WIA_SCAN_MANUFACTURER = new PropertyItem("3");
            this.WIA_SCAN_DESCRIPTION = new PropertyItem("4");
            this.WIA_SCAN_TYPE = new PropertyItem("5");
            this.WIA_SCAN_PORT = new PropertyItem("6");
            this.WIA_SCAN_NAME = new PropertyItem("7");
            this.WIA_SCAN_SERVER = new PropertyItem("8");
            this.WIA_SCAN_REMOTE_DEVICE_ID = new PropertyItem("9");
            this.WIA_SCAN_UI_CLASS_ID = new PropertyItem("10");
            this.WIA_SCAN_FIRM_WARE_VERSION = new PropertyItem("1026");
            this.WIA_SCAN_CONNECT_STATUS = new PropertyItem("1027");
            this.WIA_SCAN_DEVICE_TIME = new PropertyItem("1028");
            this.WIA_SCAN_PICTURE_TAKEN = new PropertyItem("2050");
            this.WIA_SCAN_PICTURE_REMAINING = new PropertyItem("2051");
            this.WIA_SCAN_EXPOSURE_MODE = new PropertyItem("2052");
            this.WIA_SCAN_EXPOSURE_COMPENSATION = new PropertyItem("2053");
            this.WIA_SCAN_EXPOSURE_TIME = new PropertyItem("2054");
            this.WIA_SCAN_FNUMBER = new PropertyItem("2055");
            this.WIA_SCAN_FLASH_MODE = new PropertyItem("2056");
            this.WIA_SCAN_FOCUS_MODE = new PropertyItem("2057");
            this.WIA_SCAN_FOCUS_MANUAL_LIST = new PropertyItem("2058");
            this.WIA_SCAN_ZOOM_POSITION = new PropertyItem("2059");
            this.WIA_SCAN_PAN_POSITION = new PropertyItem("2060");
            this.WIA_SCAN_TILT_POSITION = new PropertyItem("2061");
            this.WIA_SCAN_TIMER_MODE = new PropertyItem("2062");
            this.WIA_SCAN_TIMER_VALUE = new PropertyItem("2063");
            this.WIA_SCAN_POWER_MODE = new PropertyItem("2046");
            // These four size keys have the same string values as ScannerProperty's readonly bed
            // and sheet-feed size fields, 3074 to 3077, so either class can supply them.
            this.WIA_SCAN_HORIZONTAL_BEDSIZE = new PropertyItem("3074");
            this.WIA_SCAN_VERTICAL_BEDSIZE = new PropertyItem("3075");
            this.WIA_SCAN_HORIZONTAL_SHEET_FEED_SIZE = new PropertyItem("3076");
            this.WIA_SCAN_VERTICAL_SEET_FEED_SIZE = new PropertyItem("3077");
            this.WIA_SCAN_SHEET_FEEDER_REGIS = new PropertyItem("3078");
            this.WIA_SCAN_HORIZONTAL_BED_REGIS = new PropertyItem("3079");
            this.WIA_SCAN_VERTICAL_BED_REGIS = new PropertyItem("3080");
            this.WIA_SCAN_DOCUMENT_HANDLING_CAPABILITES = new PropertyItem("3086");
            this.WIA_SCAN_DOCUMENT_HANDLING_STATUS = new PropertyItem("3087");
            // Uses the same key string as WIA_SCAN_FLATBED_HANDLING at the top of this
            // constructor, so matching items by Key alone cannot tell these two apart.
            this.WIA_SCAN_DOCUMENT_HANDLING_SELECT = new PropertyItem("3088"); 
            this.WIA_SCAN_DOCUMENT_HANDLING_CAPACITY = new PropertyItem("3089");
            this.WIA_SCAN_HORIZONTAL_OPTICAL_RESOLUTION = new PropertyItem("3090");
            this.WIA_SCAN_VERTICAL_OPTICAL_RESOLUTION = new PropertyItem("3091");
            this.WIA_SCAN_PAGES = new PropertyItem("3096");
            this.WIA_SCAN_PAGE_SIZE = new PropertyItem("3097");
            this.WIA_SCAN_PAGE_WIDTH = new PropertyItem("3098");
            this.WIA_SCAN_PAGE_HEIGHT = new PropertyItem("3099");  
        }
  
    }
}
