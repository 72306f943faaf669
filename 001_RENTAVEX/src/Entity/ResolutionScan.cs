namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class SCAN_PROPERTY
    /// </summary>
    public static class SCAN_PROPERTY
    {
        /// <summary>
        /// Class KIND member
        /// </summary>
        public static KIND KIND = new KIND();

        /// <summary>
        /// Class RESOLUTION member
        /// </summary>
        public static RESOLUTION RESOLUTION = new RESOLUTION();
    }

    /// <summary>
    /// Class RESOLUTION
    /// </summary>
    public class RESOLUTION
    {
        /// <summary>
        /// Class DPI_200 member
        /// </summary>
        public DPI_200 DPI_200 = new DPI_200();

        /// <summary>
        /// Class DPI_300 member
        /// </summary>
        public DPI_300 DPI_300 = new DPI_300();

        /// <summary>
        /// Class DPI_400 member
        /// </summary>
        public DPI_400 DPI_400 = new DPI_400();

        /// <summary>
        /// Class DPI_500 member
        /// </summary>
        public DPI_500 DPI_500 = new DPI_500();

        /// <summary>
        /// Class DPI_600 member
        /// </summary>
        public DPI_600 DPI_600 = new DPI_600();
    }

    /// <summary>
    /// Class DPI_200
    /// </summary>
    public class DPI_200
    {
        /// <summary>
        /// NAME
        /// </summary>
        public readonly string NAME = "200";
    }

    /// <summary>
    /// Class DPI_300
    /// </summary>
    public class DPI_300
    {
        /// <summary>
        /// NAME
        /// </summary>
        public readonly string NAME = "300";
    }

    /// <summary>
    /// Class DPI_400
    /// </summary>
    public class DPI_400
    {
        /// <summary>
        /// NAME
        /// </summary>
        public readonly string NAME =  "400";
    }

    /// <summary>
    /// Class DPI_500
    /// </summary>
    public class DPI_500
    {
        /// <summary>
        /// NAME
        /// </summary>
        public readonly string NAME = "500";
    }

    /// <summary>
    /// Class DPI_600
    /// </summary>
    public class DPI_600
    {
        /// <summary>
        /// NAME
        /// </summary>
        public readonly string NAME = "600";
    }

    /// <summary>
    /// Class KIND
    /// </summary>
    public class KIND
    {
        /// <summary>
        /// FLATBED
        /// </summary>
        public FLATBED FLATBED = new FLATBED();

        /// <summary>
        /// FEEDER_ONE_PAGE
        /// </summary>
        public FEEDER_ONE_PAGE FEEDER_ONE_PAGE = new FEEDER_ONE_PAGE();

        /// <summary>
        /// FEEDER_TWO_PAGE
        /// </summary>
        public FEEDER_TWO_PAGE FEEDER_TWO_PAGE = new FEEDER_TWO_PAGE();
    }

    /// <summary>
    /// Class FLATBED
    /// </summary>
    public class FLATBED
    {
        /// <summary>
        /// Get or set NAME
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public readonly string NAME = "Flatbed";

        /// <summary>
        /// Get or set VALUE
        /// </summary>
        public readonly int VALUE = 2;
    }

    /// <summary>
    /// Class FEEDER_ONE_PAGE
    /// </summary>
    public class FEEDER_ONE_PAGE
    {
        /// <summary>
        /// Get or set NAME
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public readonly string NAME = "Feeder (Scan one side)";

        /// <summary>
        /// Get or set VALUE
        /// </summary>
        public readonly int VALUE = 1;
    }

    /// <summary>
    /// Class FEEDER_TWO_PAGE
    /// </summary>
    public class FEEDER_TWO_PAGE
    {
        /// <summary>
        /// Get or set NAME
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public readonly string NAME = "Feeder (Scan both side)";

        /// <summary>
        /// Get or set VALUE
        /// </summary>
        public readonly int VALUE = 3;
    }
}
