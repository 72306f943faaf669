using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Copies (or moves) one file and gives the system error code of a failure.
    /// </summary>
    public class CopyFileUtils
    {
        public bool Copy(string source, string destination, bool overwrite, bool isMove, out uint errorCode)
        {
            errorCode = 0;
            try
            {
                File.Copy(source, destination, overwrite);
                if (isMove)
                {
                    File.Delete(source);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                errorCode = (uint)Marshal.GetHRForException(ex);
                return false;
            }
        }
    }
}
