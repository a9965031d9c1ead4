/*
 * Turns a space-separated ISON reply into a nick, a host name and a list of all remaining tokens.
 * The constructor does all parsing once, and the getters then return the stored values.
 */
namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// IRCのISONの戻り値クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCIsonEventArgs : IRCEventArgs
    {
        // ニックネームを保持する変数です。
        private string nick;
        // ホスト名を保持する変数です。
        private string hostName;
        // ニックネームリストを保持する変数です。
        private string[] nickList;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCIsonEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // No count limit is passed, so every space starts a new token, and doubled spaces
            // leave empty strings in the list.
            string[] splitText = reValue.Split(' ');
            this.Nick = splitText[0];
            // Fewer than two tokens throw IndexOutOfRangeException here, including an empty
            // reValue, which splits into one empty token.
            this.HostName = splitText[1];

            // Messageの内容を取り出す。
            this.NickList = new string[splitText.Length - 2];
            Array.Copy(splitText, 2, this.NickList, 0, this.NickList.Length);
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
        /// ニックネームリストを取得します。
        /// </summary>
        public string[] NickList
        {
            get { return this.nickList; }
            private set { this.nickList = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            // NickList is printed as its element count, not its names, so the example above shows
            // NickList:[3].
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, NickList:[{3}]",
                this.SettingServerName,
                this.Nick,
                this.HostName,
                this.NickList.Length);
        }
    }
}
