namespace Chocoat.DccSupport.Properties
{
    using System.Configuration;
    using System.Drawing;

    /// <summary>
    /// ユーザーごとに保存される設定です。
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        /// <summary>
        /// 既定の設定を取得します。
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// メインの form の位置を取得、または設定します。
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point FormLocation
        {
            get { return (Point)this["FormLocation"]; }
            set { this["FormLocation"] = value; }
        }
    }
}
