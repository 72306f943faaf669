namespace RENTAVEX.Entity
{
    /// <summary>
    /// DocumentSize
    /// </summary>
    public class DocumentSize
    {
        /// <summary>
        /// Chieu rong
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// Chieu cao
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// Kich thuoc trang giay
        /// </summary>
       
        public string PageSize { get; set; }
        /// <summary>
        /// Ten hien thi
        /// </summary>
       
        public string DisplayName { get; set; }
    }
}
