using System;

namespace Chocoat
{
    /// <summary>
    /// IRCWhois 
    /// </summary>
    public delegate void IRCWhoisEventHandler(object sender, IRCWhoisEventArgs e);

    /// <summary>
    /// Whois 
    /// </summary>
    [Serializable]
    public sealed class IRCWhoisEventArgs : IRCEventArgs
    {
        internal IRCWhoisEventArgs(string settingServerName, string reValue)
            : base(settingServerName)
        {
            // reValue must be non-null and split into at least three space-separated fields, or
            // this throws. Message takes the rest of the text: "nick1 host1 away now" gives Nick
            // "nick1", HostName "host1" and Message "away now". Two spaces in a row yield an empty
            // field.
            string[] splitText = reValue.Split(new char[] { ' ' }, 3);
            Nick = splitText[0]; HostName = splitText[1]; Message = splitText[2];
        }

        /// <summary>
        /// Whoisニックを取得します。
        /// </summary>
        public string Nick { get; private set; }
        /// <summary>
        /// Whoisホスト名を取得します。
        /// </summary>
        public string HostName { get; private set; }
        /// <summary>
        /// Whoisメッセージを取得します。
        /// </summary>
        public string Message { get; private set; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InstalledUICulture,
                "SettingServerName:{0}, Nick:{1}, HostName:{2}, Message:{3}", 
                SettingServerName, Nick, HostName, Message);
        }
    }
}
