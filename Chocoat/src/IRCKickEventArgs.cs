namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのKickイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCKickEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // Kickされたチャンネル名を保持する変数です。
        private string channel;
        // Kickされたニックネームを保持する変数です。
        private string kickedUser;
        // KickMessageを保持する変数です。
        private string comment;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCKickEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue is read by position as nick, host, channel, kicked user and comment, split
            // on single spaces. Fewer than five tokens throw IndexOutOfRangeException, and a null
            // reValue throws NullReferenceException. Comment takes the rest of the text after the
            // kicked user. Doubled spaces produce empty tokens that shift every later field. For
            // example, "nick1 host1 #room nick2 bye now" gives KickedUser nick2 and Comment
            // "bye now".
            string[] splitText = reValue.Split(new char[] { ' ' }, 5);
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            this.Channel = splitText[2];
            this.KickedUser = splitText[3];
            this.Comment = splitText[4];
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
        /// Kickされたチャンネル名を取得します。
        /// </summary>
        public string Channel
        {
            get { return this.channel; }
            private set { this.channel = value; }
        }

        /// <summary>
        /// Kickされたニックネームを取得します。
        /// </summary>
        public string KickedUser
        {
            get { return this.kickedUser; }
            private set { this.kickedUser = value; }
        }

        /// <summary>
        /// KickMessageを取得します。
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
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Channel:{3}, KickedUser:{4}, Comment:{5}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Channel,
                this.KickedUser,
                this.Comment);
        }
    }
}
