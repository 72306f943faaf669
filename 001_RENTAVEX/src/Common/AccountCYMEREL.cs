using System;
using System.Collections.Generic;
using System.IO;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>An account that signed in to the document hub (the password is kept empty).</summary>
    public class Account
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// The accounts that signed in on this PC, offered by the e-mail box of the sign-in screens; kept in
    /// "Accounts.xml" in the user's data folder of the suite.
    /// </summary>
    public class AccountCYMEREL
    {
        private const string ACCOUNT_FILE = "Accounts.xml";
        private static AccountCYMEREL m_instance = new AccountCYMEREL();

        public List<Account> listAccount = new List<Account>();

        public static AccountCYMEREL Instance
        {
            get { return m_instance; }
        }

        private static string FilePath
        {
            get { return Path.Combine(BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetAppDataFolderName(), ACCOUNT_FILE); }
        }

        /// <summary>Loads the accounts from the file (none when it is missing or unreadable).</summary>
        public static void Read()
        {
            m_instance = BRATEVEXUtility.ReadXml<AccountCYMEREL>(FilePath) ?? new AccountCYMEREL();
        }

        public static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            BRATEVEXUtility.ConvertObjectToXml(FilePath, m_instance);
        }
    }
}
