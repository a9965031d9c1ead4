namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのアクション(CTCP ACTION)イベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCActionEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // チャンネル名を保持する変数です。
        private string channel;
        // メッセージを保持する変数です。
        private string message;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCActionEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue is read by position as nick, host, channel and message, split on single
            // spaces. Fewer than four tokens throw IndexOutOfRangeException, and a null reValue
            // throws NullReferenceException. Message takes the rest of the text after the channel.
            // Doubled spaces produce empty tokens that shift every later field. For example,
            // "nick1 host1 #room waves hi" gives Channel #room and Message "waves hi".
            string[] splitText = reValue.Split(new char[] { ' ' }, 4);
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            this.Channel = splitText[2];
            this.Message = splitText[3];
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
        /// チャンネル名を取得します。
        /// </summary>
        public string Channel
        {
            get { return this.channel; }
            private set { this.channel = value; }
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
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Channel:{3}, Message:{4}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Channel,
                this.Message);
        }
    }
}
