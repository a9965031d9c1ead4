/*
 * Base class for the IRC event arguments: each subclass constructor passes its server name here,
 * and the private setter keeps that name fixed once the object is built.
 */
namespace Chocoat
{
    using System;
    /// <summary>
    /// 共通のIRCイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public abstract class IRCEventArgs : EventArgs
    {
        // 使用しているサーバー名を保持する変数です。
        private string settingServerName;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">使用しているサーバー名</param>
        protected internal IRCEventArgs(string settingServerName)
        {
            this.SettingServerName = settingServerName;
        }

        /// <summary>
        /// 使用しているサーバー名を取得します。
        /// </summary>
        public string SettingServerName
        {
            get { return this.settingServerName; }
            private set { this.settingServerName = value; }
        }
    }
}
