using System.Collections.Generic;

namespace DLDPHIF
{
    /// <summary>
    /// The host side handed to a plug-in (as "Base"): the mirror of IPlugin.
    /// </summary>
    public interface IBase
    {
        string GetXMLFromBase(string request);

        List<object> GetObjectsFromBase(string request);

        bool SetObjectsToBase(string request, List<object> objectData);
    }
}
