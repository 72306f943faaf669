/*
 * Declares a cloud request client: a URL and query parameters are set first, then a response is
 * requested.
 */
using BRIVANIA.Entity;

namespace BRIVANIA.Controller.DocHubManager
{
    public interface IClouldService
    {
        string Url { get; set; }

        void AddQueryParameter(string key, string value);

        ClouldResponse RequestAsync();
    }
}
