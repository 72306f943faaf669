/*
 * Exposes any object as IOcrLanguage. Both properties are resolved dynamically against the wrapped
 * entity at run time.
 */
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.SbmCommon
{
    internal class OcrLanguage : IOcrLanguage
    {
        dynamic _entity;
        public OcrLanguage(object entity)
        {
            _entity = entity;
        }

        public string OcrLanguageId => _entity.OcrLanguageId;
        public string DisplayName => _entity.DisplayName;
    }
}
