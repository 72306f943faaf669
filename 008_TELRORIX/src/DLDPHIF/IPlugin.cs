using System.Collections.Generic;

namespace DLDPHIF
{
    /// <summary>
    /// MEF contract of a dashboard plug-in: the dashboard asks it by request keys for XML or objects and hands it objects.
    /// </summary>
    public interface IPlugin
    {
        string GetXMLFromPlugin(string request);

        List<object> GetObjectsFromPlugin(string request);

        bool SetObjectsToPlugin(string request, List<object> objectData);
    }
}
