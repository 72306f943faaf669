namespace SbmAction.View
{
    /// <summary>
    /// アクション設定ダイアログの結果
    /// </summary>
    public enum ActionConfigurationDialogResult
    {
        Ok,
        Cancel,
        Logout,
    }
}
