/*
 * Carries a numeric IRC reply to event handlers: the server name, the numeric code as an int and
 * its message text, all stored as given with no parsing. It derives from EventArgs directly rather
 * than IRCEventArgs, so it keeps its own server name field.
 */
namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCの数値メッセージ受信時に送られるイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public class NumericMessageEventArgs : EventArgs
    {
        // サーバー名を保持する変数です。
        private string settingServerName;
        // 数値メッセージを保持する変数です。
        private int numeric;
        // メッセージを保持する変数です。
        private string message;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="numeric">数値メッセージ</param>
        /// <param name="message">メッセージ</param>
        internal NumericMessageEventArgs(string settingServerName, int numeric, string message)
        {
            // Values are taken as passed; null strings and any int, including zero or negative
            // codes, are accepted.
            this.SettingServerName = settingServerName;
            this.Numeric = numeric;
            this.Message = message;
        }

        /// <summary>
        /// サーバー名を取得します。
        /// </summary>
        public string SettingServerName
        {
            get { return this.settingServerName; }
            private set { this.settingServerName = value; }
        }

        /// <summary>
        /// 数値メッセージを取得します。
        /// </summary>
        public int Numeric
        {
            // As an int the code carries no leading zeros, so ToString prints 1, not 001.
            get { return this.numeric; }
            private set { this.numeric = value; }
        }

        /// <summary>
        /// メッセージを取得します。
        /// </summary>
        public string Message
        {
            get { return this.message; }
            private set { this.message = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            // Numeric is formatted under the installed UI culture; the string fields are inserted
            // unchanged.
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Numeric:{1}, Message:{2}",
                this.SettingServerName,
                this.Numeric,
                this.Message);
        }
    }
}
