using System;
using System.ComponentModel;

namespace EvdaRel.Common
{
    /// <summary>
    /// プロパティの変更通知イベントを扱う機能の拡張メソッドを保持するクラス
    /// </summary>
    public static class PropertyChangedEventHandlerExtensions
    {
        /// <summary>
        /// プロパティの変更通知イベントを送信する。
        /// もし、イベントハンドラがnullの場合(だれもイベントの受信設定をしていない場合)は
        /// 何もせずに処理を終了する。
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="propName">プロパティ名</param>
        public static void RaisePropertyChanged(this PropertyChangedEventHandler self, object sender, string propName)
        {
            if (self != null)
            {
                self(sender, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// 値を設定し、プロパティの値を通知する
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="self">呼び出し元インスタンス</param>
        /// <param name="sender">通知元</param>
        /// <param name="storage">プロパティのメンバ変数(格納先):実の値を格納している変数</param>
        /// <param name="value">設定する値</param>
        /// <param name="propName">プロパティ名</param>
        /// <returns>値を設定した場合はtrue, 設定しなかった場合はfalse</returns>
        public static bool SetProperty<T>(this PropertyChangedEventHandler self, object sender, ref T storage, T value, string propName)
        {
            // object.Equals handles null on either side; an equal value neither assigns nor raises
            // the event.
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            self.RaisePropertyChanged(sender, propName);
            return true;
        }
    }
}
