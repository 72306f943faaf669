using System;
using System.Collections.Generic;
using System.IO;

namespace BRIVANIA.Common
{
    /// <summary>
    /// An account that has signed in to the cloud (its name and the time of the last sign-in).
    /// </summary>
    public class Account
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// The accounts offered by the login dialog, kept in AccountCYMEREL.xml in the per-user data folder.
    /// </summary>
    public class AccountCYMEREL
    {
        private static readonly string m_filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.APP_DATA_FOLDER, "AccountCYMEREL.xml");

        public static AccountCYMEREL Instance { get; private set; } = new AccountCYMEREL();

        public List<Account> listAccount = new List<Account>();

        public static void Read()
        {
            Instance = (File.Exists(m_filePath) ? Utility.ConvertXmlToObject<AccountCYMEREL>(m_filePath) : null) ?? new AccountCYMEREL();
        }

        public static void Write()
        {
            try
            {
                Utility.CreateFolderTemp(Path.GetDirectoryName(m_filePath));
                Utility.ConvertObjectToXml(m_filePath, Instance);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
