namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのQuitイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCQuitEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // メッセージを保持する変数です。
        private string message;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCQuitEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue is read by position as nick, host and message, split on single spaces. Fewer
            // than two tokens throw IndexOutOfRangeException, and a null reValue throws
            // NullReferenceException. Message takes the rest of the text after the host, or is
            // empty when there is none. For example, "nick1 host1 bye all" gives Nick nick1,
            // HostName host1 and Message "bye all".
            string[] splitText = reValue.Split(new char[] { ' ' }, 3);
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            this.Message = splitText.Length > 2 ? splitText[2] : string.Empty;
        }

        /// <summary>
        /// ニックネームを取得します。
        /// </summary>
        public string Nick
        {
            get { return this.nick; }
            private set { this.nick = value; }
        }

        /// <summary>
        /// ホスト名を取得します。
        /// </summary>
        public string HostName
        {
            get { return this.hostName; }
            private set { this.hostName = value; }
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
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Message:{3}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Message);
        }
    }
}
