/*
 * Reports a script error to handlers: the server name, an integer event type, the service and
 * function names where the error arose, and the result text. The internal constructor stores all
 * five values as given, and the setters are private, so handlers see a fixed snapshot. Like
 * NumericMessageEventArgs, it derives from EventArgs directly and holds its own server name.
 */
namespace Chocoat
{
    using System;
    using System.Globalization;

    /// <summary>
    /// スクリプトエラー発生時に送られるイベント引数クラスです。
    /// </summary>
    [SerializableAttribute()]
    public class ScriptEventArgs : EventArgs
    {
        // スクリプトエラーの発生したサーバー名を保持する変数です。
        private string settingServerName;
        // スクリプトエラーのイベントタイプを保持する変数です。
        private int eventType;
        // スクリプトエラーの発生したサービス名を保持する変数です。
        private string serviceName;
        // スクリプトエラーの発生した関数名を保持する変数です。
        private string functionName;
        // スクリプトエラーの結果を保持する変数です。
        private string returnValue;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="settingServerName">サーバー名</param>
        /// <param name="eventType">イベントタイプ</param>
        /// <param name="serviceName">エラー発生したサービス名</param>
        /// <param name="functionName">エラー発生した関数名</param>
        /// <param name="returnValue">スクリプトエラーの結果</param>
        internal ScriptEventArgs(string settingServerName, int eventType, string serviceName, string functionName, string returnValue)
        {
            // No value is checked, so null names or any int event type pass through unchanged.
            this.SettingServerName = settingServerName;
            this.EventType = eventType;
            this.ServiceName = serviceName;
            this.FunctionName = functionName;
            this.ReturnValue = returnValue;
        }

        /// <summary>
        /// スクリプトエラーの発生したサーバー名を取得します。
        /// </summary>
        public string SettingServerName
        {
            get { return this.settingServerName; }
            private set { this.settingServerName = value; }
        }

        /// <summary>
        /// スクリプトエラーのイベントタイプを取得します。
        /// </summary>
        public int EventType
        {
            // EventType is kept as a raw int with no range check, so handlers must interpret the
            // number themselves.
            get { return this.eventType; }
            private set { this.eventType = value; }
        }

        /// <summary>
        /// スクリプトエラーの発生したサービス名を取得します。
        /// </summary>
        public string ServiceName
        {
            get { return this.serviceName; }
            private set { this.serviceName = value; }
        }

        /// <summary>
        /// スクリプトエラーの発生した関数名を取得します。
        /// </summary>
        public string FunctionName
        {
            get { return this.functionName; }
            private set { this.functionName = value; }
        }

        /// <summary>
        /// スクリプトエラーの結果を取得します。
        /// </summary>
        public string ReturnValue
        {
            // Holds the error result text as supplied, which may be null.
            get { return this.returnValue; }
            private set { this.returnValue = value; }
        }

        /// <summary>
        /// このインスタンスの文字列形式を取得します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式</returns>
        public override string ToString()
        {
            // All five fields appear on one line in constructor order, with EventType formatted
            // under the installed UI culture, for example SettingServerName:s1, EventType:2,
            // ServiceName:svc, FunctionName:fn, ReturnValue:err.
            return string.Format(CultureInfo.InstalledUICulture, "SettingServerName:{0}, EventType:{1}, ServiceName:{2}, FunctionName:{3}, ReturnValue:{4}", this.SettingServerName, this.EventType, this.ServiceName, this.FunctionName, this.ReturnValue);
        }
    }
}
