/*
 * Client contract with a settable Url, added query parameters and a request returning
 * ClouldResponse.
 */
using RENTAVEX.Entity;

namespace RENTAVEX.Controller.DocHubManager
{
    public interface IClouldService
    {
        string Url { get; set; }

        void AddQueryParameter(string key, string value);

        ClouldResponse RequestAsync();
    }
}
