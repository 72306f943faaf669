/*
 * Adapts an arbitrary object to IFileFormat. The constructor rejects null, then Initialize reads
 * each of the five values once through Get, passing several alternative member names for each, and
 * stores the results in private fields. The properties are read-only and return the values
 * captured at that point. Later changes to the wrapped object are therefore not seen through the
 * wrapper.
 */
using System;
using System.Dynamic;

namespace BRIVANIA.Interface.DynamicWrapper
{
    public partial class FileFormatDynamicWrapper : DynamicObject, IFileFormat
    {
        public FileFormatDynamicWrapper(object actualObject)
        {
            // A null object throws ArgumentNullException before Initialize runs, so Initialize
            // always has an object to read from.
            if (actualObject == null)
                throw new ArgumentNullException("actualObject");
            _actualObject = actualObject;
            Initialize();
        }

        private void Initialize()
        {
            this._formatId = Get<string>("FormatId", "Id", "fileFormatId");
            this._type = Get<string>("Type", "FileFormatType", "fileFormatType");
            this._displayName = Get<string>("DisplayName", "Name", "name");
            this._canSelectBundling = Get<bool>("CanSelectBundling", "IsBundling", "isBundling");
            this._canSetPassword = Get<bool>("CanSetPassword", "IsSetPassword", "isSetPassword");
        }

        #region IFileformat implementation

        string _formatId;
        public string FormatId
        {
            get { return this._formatId; }
        }

        string _type;
        public string Type
        {
            get { return this._type; }
        }

        string _displayName;
        public string DisplayName
        {
            get { return this._displayName; }
        }

        bool _canSelectBundling;
        public bool CanSelectBundling
        {
            get { return this._canSelectBundling; }
        }

        bool _canSetPassword;
        public bool CanSetPassword
        {
            get { return this._canSetPassword; }
        }

        #endregion
    }
}
