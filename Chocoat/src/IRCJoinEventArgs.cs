/*
 * Parses a space-separated join notice into the nick, host name and joined channel, all read by
 * position in the constructor.
 */
namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのJoinイベント戻り値クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCJoinEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // 入室チャンネル名を保持する変数です。
        private string channel;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCJoinEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // The split has no count limit, so tokens after the third are dropped: "nick1 host1
            // #room extra" still gives Channel #room. Doubled spaces produce empty tokens that
            // shift later fields.
            string[] splitText = reValue.Split(' ');
            this.Nick = splitText[0];
            this.HostName = splitText[1];
            // Fewer than three tokens throw IndexOutOfRangeException, so no instance is produced;
            // a null reValue fails earlier at Split with NullReferenceException.
            this.Channel = splitText[2];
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
        /// 入室チャンネル名を取得します。
        /// </summary>
        public string Channel
        {
            get { return this.channel; }
            private set { this.channel = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            // Formatting uses the installed UI culture, but with only string arguments that choice
            // changes no text.
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Channel:{3}",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.Channel);
        }
    }
}
