/*
 * Builds a flat list of downloadable update files from a tree of XML manifests on an update
 * server. ReadAll loads saved proxy credentials, probes the configured manifest URL, and only on
 * SUCCESSFULLY starts ReadFile there. ReadFile parses one manifest into the XmlServer classes: a
 * "group" manifest lists groups and modules whose hrefs are joined to its parent URL and followed
 * recursively, while any other manifest adds its single file entry, tagged with the group and
 * module ids inherited along the way. Modules matched in the vendor list or by GetSwInfo are
 * recorded as vendor entries instead of being followed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using TELRORIX.Entity;
using System.IO;
using System.Net.NetworkInformation;
using TELRORIX.ProxyEx;
using Utility = TELRORIX.XmlHelper;

namespace TELRORIX.XmlHelper
{
    public class ReadXmlServer
    {
        /// <summary>
        /// Static and shared by all calls; its UpdateFileInfo gives the root manifest URL.
        /// </summary>
        public static AppSettings m_AppSetting = AppSettings.CreateInstance();
        
        /// <summary>
        /// Returns an empty list when the probe gives anything but SUCCESSFULLY, the URL is empty,
        /// or an exception is logged; if the root manifest cannot be downloaded, ReadFile's null is
        /// returned as is.
        /// </summary>
        public static List<XmlServer.File> ReadAll()
        {
            List<XmlServer.File> lstFiles = new List<XmlServer.File>();
            try
            {
                List<IF.SwList.sw> swList = Utility.Download.GetListSwVendor();
                string fileUpdateInfo = m_AppSetting.UpdateFileInfo;
                ProxyUtility prUtility = new ProxyUtility();
                // Puts saved proxy credentials into Proxy.Instance so the probe below can
                // authenticate to a proxy; its result is not checked.
                prUtility.ReadProxy();
                
                SERVERSTATUS serverStatus = prUtility.CheckProxyFromServer(fileUpdateInfo);

                // Any status other than SUCCESSFULLY, whether proxy authentication, no reply, a
                // server error or an unset status, ends the read with no files.
                if (serverStatus == SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED)
                {
                    return lstFiles;  
                }
                if (serverStatus == SERVERSTATUS.DISCONNECTED || serverStatus == SERVERSTATUS.NOTDEFINE || serverStatus == SERVERSTATUS.SERVER_ERROR)
                {
                    return lstFiles;  
                }

                if (string.IsNullOrEmpty(fileUpdateInfo))
                {
                    Common.LogCtrl.WritelogInfo(LogMessage.CHECK_SOFTWARE_2);
                    return lstFiles;
                }
                lstFiles = ReadFile(swList, fileUpdateInfo);
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
            }

            return lstFiles;
        }

        /// <summary>
        /// Recursive: groupId and moduleID carry the enclosing group and module ids down to the
        /// leaf manifest. Returns null only when this manifest cannot be downloaded or read, and
        /// the entries gathered so far when an exception is caught, so callers check for null
        /// before AddRange.
        /// </summary>
        public static List<XmlServer.File> ReadFile(List<IF.SwList.sw> lstSwVendor,String url, string groupId = "", string moduleID = "")
        {
            List<XmlServer.File> lstFiles = new List<XmlServer.File>();
            try
            {
                // Child hrefs are joined to this parent, and it is stored as http on the entries
                // created at this level.
                String parent = Utility.Download.GetParentUriString(new Uri(url));

                XmlServer xmlModuleUpdateInfo = Utility.Download.DownloadReadXml<XmlServer>(url);
                if (xmlModuleUpdateInfo == null)
                {
                    Common.LogCtrl.WritelogInfo(string.Format("ReadXmlServer/ReadFile/Can't download or read xml from url {0}", url ?? string.Empty));
                    return null;
                }
                // Only a file_type of exactly "group" marks an index manifest; any other value,
                // including empty, is read as a single-file manifest.
                if (xmlModuleUpdateInfo.header.file_type.Equals("group"))
                {
                    //phan cung
                    if (xmlModuleUpdateInfo.body.groups.Count > 0)
                    {
                        foreach (XmlServer.Group group in xmlModuleUpdateInfo.body.groups)
                        {
                            // The "common" group is always followed; any other group only when its
                            // id equals the Name of a model in
                            // PrinterUpdate.Instance.PrinterModeNames.
                            if (!group.id.Equals("common"))
                            {
                                PrinterInforINI printer = PrinterUpdate.Instance.PrinterModeNames.FirstOrDefault(x => x.Name.Equals(group.id));
                                if (printer == null)
                                    continue;
                            }
                            // The enclosing module id passes down unchanged, or empty when there
                            // is none, while the group's own id becomes groupId below.
                            var retModuleId = String.Empty;
                            if (!String.IsNullOrEmpty(moduleID))
                            {
                                retModuleId = moduleID;
                            }

                            string newUrl = System.IO.Path.Combine(parent, group.href);
                            List<XmlServer.File> readFileHardware = ReadFile(lstSwVendor,newUrl, group.id, retModuleId);
                            if (readFileHardware != null && readFileHardware.Count > 0)
                            {
                                lstFiles.AddRange(readFileHardware);
                            }
                        }
                    }
                    // Modules are handled after the groups of the same manifest, so their entries
                    // follow the group entries.
                    if (xmlModuleUpdateInfo.body.modules.Count > 0)
                    {
                       
                        foreach (XmlServer.Module module in xmlModuleUpdateInfo.body.modules)
                        {
                            string currentGroupId = string.Empty;
                            if (!string.IsNullOrEmpty(groupId))
                            {
                                currentGroupId = groupId;
                            }
                            IF.SwList.sw swVendor = null;
                            // First vendor entry whose update.module_id equals this module id,
                            // compared case-sensitively, or null.
                            foreach (IF.SwList.sw sw in lstSwVendor)
                            {
                                if (sw.update.module_id.Equals(module.id))
                                {
                                    swVendor = sw;
                                    break;
                                }
                            }
                            string newUrl = System.IO.Path.Combine(parent, module.href);
                            var sInfor = Utility.Download.GetSwInfo(newUrl, module.id);
                            // A vendor match or software info makes the module a leaf: it is
                            // recorded with isVendor true and its href relative to http, and
                            // ReadFile does not open it. Otherwise, for example, module id M with
                            // href m.xml under parent P is read from P joined with m.xml, and its
                            // files get moduleID M.
                            if (swVendor != null || sInfor != null)
                            {
                                XmlServer.File file = new XmlServer.File()
                                {
                                    groupID = currentGroupId,
                                    isVendor = true,
                                    moduleID = module.id,
                                    http = parent,
                                    href = module.href,
                                };
                                lstFiles.Add(file);
                            }
                            else
                            {
                                List<XmlServer.File> files = ReadFile(lstSwVendor,newUrl, currentGroupId, module.id);
                                if (files != null && files.Count > 0)
                                {
                                    lstFiles.AddRange(files);
                                }
                            }
                        }
                    }

                }
                else
                {

                    // Leaf manifest: inherited ids replace the file's own only when non-empty,
                    // http is always set to this manifest's parent, and isVendor is not set here.
                    if (!string.IsNullOrEmpty(groupId))
                    {
                        xmlModuleUpdateInfo.body.file.groupID = groupId;
                    }
                    if (!string.IsNullOrEmpty(moduleID))
                    {
                        xmlModuleUpdateInfo.body.file.moduleID = moduleID;
                    }
                    xmlModuleUpdateInfo.body.file.http = parent;
                    lstFiles.Add(xmlModuleUpdateInfo.body.file);
                }
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
            }

            return lstFiles;
        }
    }

    /// <summary>
    /// Root element is "root", with header and body as child elements; ReadFile uses either body's
    /// group and module lists or its file, depending on header.file_type.
    /// </summary>
    [XmlRoot("root")]
    public class XmlServer
    {
        public Header header = new Header();
        public Body body = new Body();

        /// <summary>
        /// XmlElement on the lists makes each group or module a repeated direct child of body with
        /// no wrapping element.
        /// </summary>
        public class Body
        {           
            [XmlElement("group")]
            public List<Group> groups = new List<Group>();

            [XmlElement("module")]
            public List<Module> modules = new List<Module>();
            
            [XmlElement("file")]
            public File file = new File();
          
        }
        public class File
        {
            /// <summary>
            /// These four fields carry no XML attributes, so they map to same-named child elements;
            /// ReadFile fills moduleID, groupID and http after parsing.
            /// </summary>
            public bool isVendor;
            public String moduleID = String.Empty;
            public String groupID = String.Empty;
            public String http = String.Empty;

            [XmlAttribute]
            public String href = String.Empty;

            [XmlElement]
            public List<Description> description = new List<Description>();

            [XmlElement]
            public List<Version> version = new List<Version>();

            [XmlElement]
            public Verify verify = new Verify();

            [XmlElement]
            public Execution execution = new Execution();
        }
        public class Execution
        {
            [XmlElement]
            public Extract extract = new Extract();

            [XmlElement("exec-command")]
            public ExecCommand execcommand = new ExecCommand();
        }

        public class ExecCommand
        {
            [XmlAttribute]
            public String com = String.Empty;

            [XmlAttribute]
            public String par = String.Empty;

            [XmlAttribute]
            public String dir = String.Empty;
        }

        public class Extract
        {
            [XmlAttribute]
            public String type = String.Empty;

            [XmlAttribute]
            public String par = String.Empty;

            [XmlAttribute]
            public String log = String.Empty;
        }
        public class Description
        {
            [XmlAttribute]
            public String lang = String.Empty;
            [XmlText]
            public String value = String.Empty;
        }
        public class Version
        {
            [XmlAttribute]
            public String name = String.Empty;
            [XmlText]
            public String value = String.Empty;
        }
        public class Verify
        {
            [XmlAttribute]
            public String size = String.Empty;
        }
        /// <summary>
        /// href is relative to the manifest that lists the group; ReadFile joins it to that
        /// manifest's parent URL.
        /// </summary>
        public class Group
        {
            [XmlAttribute]
            public String id = String.Empty;
            [XmlAttribute]
            public String href = String.Empty;
        }
        public class Module
        {
            [XmlAttribute]
            public String id = String.Empty;
            [XmlAttribute]
            public String href = String.Empty;
        }
        public class Header
        {
            public String format_version = String.Empty;
            public String file_type = String.Empty;
            public String modify = String.Empty;
        }
    }
}
