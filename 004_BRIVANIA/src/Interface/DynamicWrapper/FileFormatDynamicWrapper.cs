namespace BRIVANIA.Interface.DynamicWrapper
{
    /// <summary>
    /// This convenience class wraps an object exposing the IFileFormat
    /// members with a dynamic object to retrieve the specified member.
    /// This use in generic extensions.
    /// </summary>
    public class FileFormatDynamicWrapper : IFileFormat
    {
        /// <summary>
        /// Copies every member once at construction. Any member missing on the dynamic object
        /// throws at run time here, and later changes to the source are not seen.
        /// </summary>
        public FileFormatDynamicWrapper(dynamic entity)
        {
            _entity = entity;
            this.FormatId = _entity.FormatId;
            this.Type = _entity.Type;
            this.DisplayName = _entity.DisplayName;
            this.CanSelectBundling = _entity.CanSelectBundling;
            this.CanSetPassword = _entity.CanSetPassword;
        }
        
        private dynamic _entity;
        
        /// <summary>
        /// Format ID.
        /// </summary>
        public string FormatId { get; private set; }
        
        /// <summary>
        /// File type.
        /// </summary>
        public string Type { get; private set; }
        
        /// <summary>
        /// Display name.
        /// </summary>
        public string DisplayName { get; private set; }
        
        /// <summary>
        /// Can select Bundling or not.
        /// </summary>
        public bool CanSelectBundling { get; private set; }
        
        /// <summary>
        /// Can set a password or not.
        /// </summary>
        public bool CanSetPassword { get; private set; }
    }
}
