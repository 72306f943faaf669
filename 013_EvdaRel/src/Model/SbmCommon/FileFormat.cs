/*
 * Exposes any object as IFileFormat through dynamic. Each property reads the same-named member at
 * run time, so a missing member throws on access, not at construction.
 */
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.SbmCommon
{
    public class FileFormat : IFileFormat
    {
        dynamic _entity;
        public FileFormat(object entity)
        {
            _entity = entity;
        }

        public string FormatId => _entity.FormatId;
        public string Type => _entity.Type;
        public string DisplayName => _entity.DisplayName;

        public bool CanSelectBundling => _entity.CanSelectBundling;
        public bool CanSetPassword => _entity.CanSetPassword;
    }
}
