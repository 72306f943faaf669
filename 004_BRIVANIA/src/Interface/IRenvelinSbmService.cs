/*
 * Declares the service surface for login state and dialogs, file format and save location lookup,
 * scan actions and OCR languages. The program-context part of DPHSBMService defines members with
 * these same signatures. The lookups for formats and locations are async and take a token; actions
 * and OCR languages are returned synchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BRIVANIA.Entity;

namespace BRIVANIA.Interface
{
    public interface IRenvelinSbmService
    {
        bool SetLanguage(string lang);
        string CymerelAccountName { get; }
        bool IsLogined { get; }
        Task<bool> LoginAsync(string loginFrom, CancellationToken token);
        Task LogoutAsync(CancellationToken token);
        bool ShowLoginDialog(Window window, CancellationToken token);
        bool AccessToDdhPage(string pageType);

        Task<IList<IFileFormat>> GetFileFormatsAsync(string type, CancellationToken token);
        Task<IList<ISaveLocation>> GetSaveLocationsAsync(string type, CancellationToken token);

        IList<IScanAction> GetActions();
        IList<IOcrLanguage> GetOcrLanguages();
    }
}
