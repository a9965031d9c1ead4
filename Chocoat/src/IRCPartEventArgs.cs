namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのPartイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCPartEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // 退室チャンネル名を保持する変数です。
        private string channel;
        // 退室コメントを保持する変数です。
        private string comment;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCPartEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue is read by position as nick, host, channel and comment, split on single
            // spaces. Fewer than three tokens throw IndexOutOfRangeException, and a null reValue
            // throws NullReferenceException. Comment takes the rest of the text after the channel,
            // or is empty when there is none. Doubled spaces produce empty tokens that shift every
            // later field. For example, "nick1 host1 #room bye all" gives Channel #room and
            // Comment "bye all".
            string[] splitText = reValue.Split(new char[] { ' ' }, 4);
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            this.Channel = splitText[2];
            this.Comment = splitText.Length > 3 ? splitText[3] : string.Empty;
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
        /// 退室チャンネル名を取得します。
        /// </summary>
        public string Channel
        {
            get { return this.channel; }
            private set { this.channel = value; }
        }

        /// <summary>
        /// 退室コメントを取得します。
        /// </summary>
        public string Comment
        {
            get { return this.comment; }
            private set { this.comment = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Channel:{3}, Comment:{4}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Channel,
                this.Comment);
        }
    }
}
