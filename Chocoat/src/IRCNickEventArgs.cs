/*
 * Splits a nick-change notice into the new and the old nickname. The new name comes first in
 * reValue, so "nickB nickA" gives NewNick nickB and OldNick nickA.
 */
namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// ニックネーム変更のイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public sealed class IRCNickEventArgs : IRCEventArgs
    {
        // 新しいニックネームを保持する変数です。
        private string newNick;
        // 古いニックネームを保持する変数です。
        private string oldNick;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="reValue">IRCのイベントに渡される戻り値</param>
        internal IRCNickEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // Every space splits, so anything after the second token is ignored, and a doubled
            // space leaves OldNick as an empty string.
            string[] splitText = reValue.Split(' ');
            this.NewNick = splitText[0];
            // A single token throws IndexOutOfRangeException here; a null reValue fails at Split
            // with NullReferenceException.
            this.OldNick = splitText[1];
        }

        /// <summary>
        /// 新しいニックネームを取得します。
        /// </summary>
        public string NewNick
        {
            get { return this.newNick; }
            private set { this.newNick = value; }
        }

        /// <summary>
        /// 古いニックネームを取得します。
        /// </summary>
        public string OldNick
        {
            get { return this.oldNick; }
            private set { this.oldNick = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            // Output keeps the same new-then-old order as the constructor.
            return string.Format(
                CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, NewNick:{1}, OldNick:{2}",
                this.SettingServerName,
                this.NewNick,
                this.OldNick);
        }
    }
}
