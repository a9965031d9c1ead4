using System;

namespace Chocoat
{
    /// <summary>
    /// チャットイベントハンドラです。
    /// </summary>
    /// <param name="sender">Chocoatオブジェクト</param>
    /// <param name="e">イベント情報</param>
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);

    /// <summary>
    /// メッセージイベントに関する情報を提供します。
    /// </summary>
    [Serializable]
    public sealed class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// MessageEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="settingServerName">接続の設定名</param>
        /// <param name="channel">チャンネル名</param>
        /// <param name="nick">ニックネーム</param>
        /// <param name="address">ユーザー名: ホスト名</param>
        /// <param name="messageType">ChatMessage, CTCPMessage, NoticeMessageのいずれか</param>
        /// <param name="message">内容</param>
        internal MessageEventArgs(string settingServerName, string channel, string nick, string address, MessageType messageType, string message)
        {
            // The constructor is internal, so only this assembly creates these arguments. No
            // argument is checked, and null values pass straight through to the properties, which
            // cannot be changed after this point.
            this.SettingServerName = settingServerName;
            this.Channel = channel;
            this.Nick = nick;
            this.Address = address;
            this.MessageType = messageType;
            this.Message = message;
        }

        /// <summary>
        /// このイベントに関する接続の設定名を取得します。
        /// </summary>
        public string SettingServerName { get; private set; }

        /// <summary>
        /// チャンネル名を取得します。
        /// </summary>
        public string Channel { get; private set; }

        /// <summary>
        /// ニックネームを取得します。
        /// </summary>
        public string Nick { get; private set; }

        /// <summary>
        /// ユーザー名: ホスト名を取得します。
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// ChatMessage, CTCPMessage, NoticeMessageのいずれかを取得します。
        /// </summary>
        public MessageType MessageType { get; private set; }

        /// <summary>
        /// 内容を取得します。
        /// </summary>
        public string Message { get; private set; }

        public override string ToString()
        {
            // InstalledUICulture is the culture the operating system was installed with, not the
            // thread's current culture. With only strings and an enum as arguments, the output is
            // the same either way.
            return string.Format(System.Globalization.CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Channel:{1}, Nick:{2}, Address:{3}, MessageType:{4}, Message:{5}",
                this.SettingServerName, this.Channel, this.Nick, this.Address, this.MessageType, this.Message);
        }
    }
}
