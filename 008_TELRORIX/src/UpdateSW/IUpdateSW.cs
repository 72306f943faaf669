using System.Collections.Generic;

using TELRORIX.Communicate;
using TELRORIX.Entity;
namespace TELRORIX.UpdateSW
{
    /// <summary>
    /// Giao tiep lop nay de thuc hien checkupdate, download, install... phan mem
    /// </summary>
    public interface IUpdateSW
    {
        /// <summary>
        /// Lay ve file xml top update
        /// </summary>
        /// <returns> true neu "xml file" lay ve thanh cong, false neu nguoc lai </returns>
        bool DownLoadXml(ref XMLTopUpdateNew objTopXml);

        /// <summary>
        /// Kiem tra xem phan mem co can update hay  khong.
        /// </summary>
        /// <param name="objTopXml">
        /// Stream chua du lieu file "XMLTopUpdate.xml".
        /// DownLoad Xml TopUpdate ca "1.4.7.0"
        /// </param>
        /// <returns>  Tra ve danh sach "Moi Phan mem can update"   vd:"KDCU","IF",       </returns>
        List<SoftwareINI> CheckUpdate(XMLTopUpdateNew objTopXml);

        /// <summary>
        /// Ham thuc hien viec tai ve file setup 
        /// DownLoad cac file SetupSW cua 1 phan mem vd:"KDCU1.2.0.msp"
        /// </summary>
        /// <param name="swInfo"></param>

        bool DownloadInstallerFile(ref SoftwareINI swInfo);

        /// <summary>
        /// Ham thuc hien viec cai dat phan mem
        /// Chay file setup
        /// </summary>
        /// <param name="swInfo"> thong tin phan mem can cai dat </param>
        string ExtraExe(SoftwareINI swInfo);

        /// <summary>
        /// Ham thuc hien viec Dung thread de setup.
        /// </summary>
        void KillThread();
    }
}
