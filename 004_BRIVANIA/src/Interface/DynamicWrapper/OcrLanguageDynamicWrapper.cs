/*
 * Adapts an arbitrary object to IOcrLanguage. The constructor rejects null, stores the object, and
 * at once copies the id and display name into fields through Get, giving each a list of candidate
 * member names. The properties only return those fields, so later changes on the wrapped object
 * are not seen.
 */
using System;
using System.Dynamic;
using BRIVANIA.Common;

namespace BRIVANIA.Interface.DynamicWrapper
{
    public partial class OcrLanguageDynamicWrapper : DynamicObject, IOcrLanguage
    {
        public OcrLanguageDynamicWrapper(object actualObject)
        {
            if (actualObject == null)
                throw new ArgumentNullException("actualObject");
            _actualObject = actualObject;
            Initialize();
        }

        private void Initialize()
        {
            this._ocrLanguageId =  Get<string>("OcrLanguageId", "Id", "ocrLanguageId");
            this._displayName = Get<string>("DisplayName", "Name", "name");
        }

        #region IOcrLanguage implementation

        string _ocrLanguageId;
        public string OcrLanguageId
        {
            get { return this._ocrLanguageId; }
        }

        string _displayName;
        public string DisplayName
        {
            get { return this._displayName; }
        }

        #endregion
    }
}
