namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのTopicイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCTopicEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // チャンネル名を保持する変数です。
        private string channel;
        // トピックを保持する変数です。
        private string topic;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCTopicEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue is read by position as nick, host, channel and topic, split on single
            // spaces. Fewer than four tokens throw IndexOutOfRangeException, and a null reValue
            // throws NullReferenceException. Topic takes the rest of the text after the channel.
            // Doubled spaces produce empty tokens that shift every later field. For example,
            // "nick1 host1 #room hello all" gives Topic "hello all".
            string[] splitText = reValue.Split(new char[] { ' ' }, 4);
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            this.Channel = splitText[2];
            this.Topic = splitText[3];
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
        /// トピックを取得します。
        /// </summary>
        public string Topic
        {
            get { return this.topic; }
            private set { this.topic = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Channel:{3}, Topic:{4}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Channel,
                this.Topic);
        }
    }
}
