/*
 * Runs the login dialog. On load it fills the email box from the saved user settings, and it fills
 * the password only when remember-logon is on. It also offers every saved account name as an
 * autocomplete entry. OK stays enabled only while both fields hold text. Submitting with OK or
 * Return copies the trimmed email, the password and the keep-login checkbox into the public fields
 * m_Email, m_Password and m_KeepLogin, then closes with DialogResult true; Escape and Cancel close
 * with false. Typing in the email box also runs a name check through Utility.IsvalidationFileName,
 * and the two links open pages built from the app settings.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using MahApps.Metro.Controls;
namespace RENTAVEX.View
{
    /// <summary>
    /// ログイン画面クラス
    /// </summary>
    /// <since>2011/11/28</since>
    public partial class DlgLogIn : MetroWindow
    {        
        #region property
        /// <summary>
        /// メールアドレス
        /// </summary>
        /// <since>2011/11/28</since>
        public string m_Email = string.Empty;

        /// <summary>
        /// パスワード
        /// </summary>
        /// <since>2011/11/28</since>
        public string m_Password = string.Empty;

        /// <summary>
        /// ログイン情報
        /// </summary>
        /// <since>2011/11/22</since>
        RENTAVEX.Entity.MainInfo m_Infor = RENTAVEX.Entity.MainInfo.CreateInstance();

        /// <summary>
        /// サービス設定値
        /// </summary>
        /// <since>2011/12/12</since>
        private TELRORIX.Entity.AppSettings m_AppSettings = TELRORIX.Entity.AppSettings.CreateInstance();

        /// <summary>
        ///　Keep loging
        /// </summary>
        public bool m_KeepLogin;

        /// <summary>
        /// アカウント一覧
        /// </summary>
        private static RENTAVEX.Common.AccountCYMEREL m_accoutCYMEREL = RENTAVEX.Common.AccountCYMEREL.Instance;

        #endregion

        #region Init page

        /// <summary>
        /// ログイン画面のコンストラクタ
        /// コンストラクタ
        /// </summary>
        /// <since>2011/11/29</since>
        public DlgLogIn()
        {
            // Applies the multi-language texts through Initialize right after the XAML is built,
            // before any handler can run.
            InitializeComponent();
            Initialize();
            // Saved values are filled in on Loaded rather than here, so the controls are fully set
            // up when they are written.
            Loaded += DlgLogIn_Loaded;
            // This handler is attached in code, so the password write in DlgLogIn_Loaded also runs
            // CheckDisplayButtonOK.
            this.txtPassword.PasswordChanged += new RoutedEventHandler(txtPassword_PasswordChanged);

            // set owner for window
            Owner = SwitchPage.Current.mainWindow;
            // The dialog width follows the width stored in the shared MainInfo instance.
            Width = m_Infor.widthWin;

            // init
            this.IDS_OK.IsEnabled = false;

            // Starts the email box empty; DlgLogIn_Loaded later writes the saved user name into
            // it.
            this.txtEmail.Clear();           
        }

        /// <summary>
        /// Set view after load
        /// </summary>
        /// <since>2011/11/04</since>
        private void DlgLogIn_Loaded(object sender, RoutedEventArgs e)
        {
            // A failure anywhere in this setup is only logged, and the dialog stays open with
            // whatever was filled in before the failure.
            try
            {
                // Only the stored value "1" checks the keep-login box; any other value leaves it
                // unchecked.
                this.IDS_LOGIN_KEEPLOGIN.IsChecked = (TELRORIX.Common.UserSettings.Instance.RememberLogon.Equals("1") ? true : false);

                this.txtEmail.Text = TELRORIX.Common.UserSettings.Instance.LogonUserName;

                if (IDS_LOGIN_KEEPLOGIN.IsChecked == true)
                {
                    // The stored password is restored only when keep-login is checked. Because
                    // PasswordChanged is wired in the constructor, this write also updates the OK
                    // button.
                    this.txtPassword.Password = TELRORIX.Common.UserSettings.Instance.LogonPassword;
                }

                // Reloads the account list first. The field is then read again from Instance, so
                // the loop below walks the list as it stands after the reload.
                RENTAVEX.Common.AccountCYMEREL.Read();
                m_accoutCYMEREL = RENTAVEX.Common.AccountCYMEREL.Instance;
                foreach (RENTAVEX.Common.Account item in m_accoutCYMEREL.listAccount)
                {
                    // Each saved account adds its user name as a suggestion, in list order, with
                    // no filtering of repeated names.
                    txtEmail.AddItem(new RENTAVEX.Entity.AutoCompleteEntry(item.UserName, null));
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        #region multi language
        /// <summary>
        /// Returns whatever Utility.MultiLanguage reports for this window. The constructor ignores
        /// the result.
        /// </summary>
        public bool Initialize()
        {
            return RENTAVEX.Common.Utility.MultiLanguage(this);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// 演算子  hplForgotPassword_Click
        /// [内容]   forgot passwordをクリックの場合。
        /// [槪要]   forgot passwordのリンクを開けれる。
        /// [返却値]  無し
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The Argument</param>
        /// <since>2011/11/28</since>
        private void hplForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Replaces the CYMEREL_LINK_PARAM placeholder with "0", then string.Format puts
                // CYMEREL_Link at each {0} in the template. The finished string goes to
                // Process.Start, which hands it to the shell to open.
                string strUrl = this.m_AppSettings.CYMEREL_Link_ForgotPass.Replace(TELRORIX.Constant.CYMEREL_LINK_PARAM, "0");
                strUrl = string.Format(strUrl, this.m_AppSettings.CYMEREL_Link);
                System.Diagnostics.Process.Start(strUrl);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// 演算子  hplCreateAccount_Click
        /// [内容]   Create a Free Accountをクリックの場合。
        /// [槪要]   Create a Free Accountのリンクを開けれる。
        /// [返却値]  無し
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The Argument</param>
        /// <since>2011/11/28</since>
        private void hplCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds the sign-up link the same way as the forgot-password link, starting from
                // the CYMEREL_Link_SignUp template.
                string strUrl = this.m_AppSettings.CYMEREL_Link_SignUp.Replace(TELRORIX.Constant.CYMEREL_LINK_PARAM, "0");
                strUrl = string.Format(strUrl, this.m_AppSettings.CYMEREL_Link);
                System.Diagnostics.Process.Start(strUrl);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Handles keys for the whole window.
        /// </summary>
        private void MetroWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape always cancels, whatever the fields hold.
            if (e.Key == Key.Escape)
            {
                // set DialogResult
                this.DialogResult = false;
                this.Close();
            }

            // Return submits only under the same rule CheckDisplayButtonOK uses for enabling OK: a
            // non-blank email and a non-empty password. Otherwise it does nothing.
            if (e.Key == Key.Return && !string.IsNullOrEmpty(txtEmail.Text.Trim()) && !string.IsNullOrEmpty(txtPassword.Password))
            {
                // The email is trimmed but the password is kept exactly as typed.
                m_Email = txtEmail.Text.Trim();
                m_Password = txtPassword.Password;
                m_KeepLogin = IDS_LOGIN_KEEPLOGIN.IsChecked.Value;

                // set DialogResult true
                this.DialogResult = true;
                this.Close();
            }

            // Alt+F4
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // Alt+F4 arrives as Key.System with SystemKey F4. Marking it handled keeps the
                // window from closing that way, so it closes only through the paths that set
                // DialogResult.
                e.Handled= true;
            }
        }

        /// <summary>
        /// 演算子  IDS_CANCEL_Click
        /// [内容]   IDS_CANCELをクリックの場合。
        /// [槪要]   IDS_CANCELを処理する。
        /// [返却値]  無し
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The Argument</param>
        /// <since>2011/11/28</since>
        private void IDS_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // set DialogResult
                this.DialogResult = false;
                // Closing with DialogResult false tells the code that showed the dialog that the
                // login was abandoned.
                this.Close();
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// 演算子  IDS_OK_Click
        /// [内容]   IDS_OKをクリックの場合。
        /// [槪要]   IDS_OKを処理する。
        /// [返却値]  無し
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The Argument</param>
        /// <since>2011/11/28</since>
        private void IDS_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same copy as the Return key path. The three public fields are set before
                // DialogResult, so they are ready when ShowDialog returns true.
                m_Email = txtEmail.Text.Trim();
                m_Password = txtPassword.Password;
                m_KeepLogin = IDS_LOGIN_KEEPLOGIN.IsChecked.Value;
                // set DialogResult true
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }        
        }

        /// <summary>
        /// Check enable are two button ok
        /// </summary>
        /// <since>2012/01/21</since>
        private void CheckDisplayButtonOK()
        {
            try
            {
                // An email of only spaces counts as empty, while a password of spaces counts as
                // filled, because only the email is trimmed.
                if (!string.IsNullOrEmpty(this.txtEmail.Text.Trim()) && !string.IsNullOrEmpty(this.txtPassword.Password))
                {
                    this.IDS_OK.IsEnabled = true;
                }
                else
                {
                    // set disable
                    this.IDS_OK.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// イベント「txtEmail changed」の処理、入力中に発生する。
        /// </summary>
        /// <since>2012/01/30</since>
        void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The button state is refreshed before the name check, so it holds even if the
                // check fails.
                CheckDisplayButtonOK();

                // 「favorite name」の文字列を取得
                string name = txtEmail.Text;

                // リストソースを構築
                BuildSourceWithNameChange(name);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }           
        }

        /// <summary>
        /// イベント「txtEmail lostFocus」の処理、[TAB]キー押下時に発生する。
        /// </summary>
        /// <since>2012/01/30</since>
        private void txtEmail_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = txtEmail.Text;

                // Runs only when the box holds text, so an emptied box keeps its empty value.
                if (!string.IsNullOrEmpty(name))
                {
                    CheckDisplayButtonOK();
                    if (string.IsNullOrEmpty(name) && txtEmail.Visibility == System.Windows.Visibility.Visible)
                    {
                        txtEmail.Text = name;
                        txtEmail.Focus();
                    }
                    else
                    {
                        txtEmail.Text = name;
                    }
                }                
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// イベント「textChangeKeyUp」の処理、入力中に発生する。
        /// </summary>
        /// <since>2012/01/30</since>
        private void TextboxChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckDisplayButtonOK();
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// イベント「txtPassword_PasswordChanged」の処理、入力中に発生する。
        /// </summary>
        /// <since>2012/01/30</since>
        void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The password has no TextChanged event, so this handler is its only path to the
                // OK-button check.
                CheckDisplayButtonOK();
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// リストソースを構築
        /// </summary>
        /// <param name="name">The Argument name</param>
        /// <since>2012/01/28</since>
        private void BuildSourceWithNameChange(string name)
        {
            try
            {
                // エラーメッセージ作成
                string strMessage = string.Empty; 

                // An empty name skips all checks and leaves strMessage empty.
                if (!string.IsNullOrEmpty(name))
                {
                    int nSpecialType = 0;
                    // 64 is the maximum length passed to the name check. nPos stays -1 unless the
                    // check reports a position.
                    int nMaxLen = 64;
                    int nPos = -1;

                    // 名前の有効性チェック
                    bool bValidName = RENTAVEX.Common.Utility.IsvalidationFileName(ref name, nMaxLen, ref nSpecialType, ref nPos);

                    // 名前が空白
                    if (string.IsNullOrEmpty(name))
                    {
                        // The check receives name by ref and may change it, so emptiness is tested
                        // on the value it returns.
                        strMessage += TELRORIX.Common.LocalizeHelper.Content(TELRORIX.MessageID.MSG_WARNING_EMPTY_FAVORITE_NAME);
                    }
                    
                    // 名前が無効の場合
                    if (!bValidName)
                    {
                        // メールアドレスが重複しているかチェックする
                        var childSameName = from m in m_accoutCYMEREL.listAccount where (m.UserName.ToString().Equals(name))
                                            select m;

                        // The account match is exact and case-sensitive: "A@x" and "a@x" do not
                        // match.
                        if (childSameName != null && childSameName.Count() > 0)
                        {
                            strMessage += TELRORIX.Constant.BREAK_LINE;
                            strMessage += TELRORIX.Common.LocalizeHelper.Content(TELRORIX.MessageID.MSG_ERRORS_SAME_CUSTOM_NAME);
                        }

                        // Takes the inner TextBox at visual child index 1 of the autocomplete
                        // control, because the caret position is set on it.
                        TextBox tbx = VisualTreeHelper.GetChild(this.txtEmail, 1) as TextBox;

                        // When the check reports a position, the possibly changed name is written
                        // back and the caret is put at that index.
                        if (nPos != -1)
                        {
                            txtEmail.Text = name;
                            tbx.SelectionStart = nPos;
                        }

                        // ファボ物理名使用超禁止特殊文字
                        if (nSpecialType == 2)
                        {
                            strMessage += TELRORIX.Constant.BREAK_LINE;
                            strMessage += TELRORIX.Common.LocalizeHelper.Content(TELRORIX.MessageID.MSG_WARNNING_NAME);
                        }

                        // 先頭部分の改行を削除
                        if (!string.IsNullOrEmpty(strMessage))
                        {
                            // Strips every leading BREAK_LINE. For example, if only the
                            // special-character warning was added, the message is BREAK_LINE plus
                            // warning and it ends as the warning alone. The loop test re-reads the
                            // first BREAK_LINE.Length characters each pass.
                            for (int i = strMessage.IndexOf(TELRORIX.Constant.BREAK_LINE);
                                    i == 0 && strMessage.Substring(0, TELRORIX.Constant.BREAK_LINE.Length).Equals(TELRORIX.Constant.BREAK_LINE);
                                    strMessage = strMessage.Substring(TELRORIX.Constant.BREAK_LINE.Length, strMessage.Length - TELRORIX.Constant.BREAK_LINE.Length)) ;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the check is logged and typing continues.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }
        #endregion
    }
}
