/*
 * Packs an IPv4 address into one int and unpacks it again, first octet in the top byte. ToInt32
 * works from the dotted text of an IPAddress, and ToIPAddress reverses it with shifts and masks,
 * so the two round-trip for IPv4 values.
 */
namespace Chocoat.Utility
{
    using System;
    using System.Globalization;
    using System.Net;

    /// <summary>
    /// Chocoaサーバーで利用されているIPアドレスの型を、.NETのIPAddress型に変換するクラスです。
    /// </summary>
    public static class ChocoaIPConverter
    {
        /// <summary>
        /// IPアドレス型をint型に変換します。
        /// </summary>
        /// <param name="ipAddress">IPアドレス</param>
        /// <returns>int型に変換された数値</returns>
        public static int ToInt32(IPAddress ipAddress)
        {
            string[] splitIP = ipAddress.ToString().Split('.');

            if (splitIP.Length != 4)
            {
                return 0;
            }

            return ToInt32(
                Convert.ToInt32(splitIP[0], CultureInfo.InvariantCulture),
                Convert.ToInt32(splitIP[1], CultureInfo.InvariantCulture),
                Convert.ToInt32(splitIP[2], CultureInfo.InvariantCulture),
                Convert.ToInt32(splitIP[3], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// int型に変換します。
        /// </summary>
        /// <param name="b0">b0</param>
        /// <param name="b1">b1</param>
        /// <param name="b2">b2</param>
        /// <param name="b3">b3</param>
        /// <returns>int型に変換された数値</returns>
        private static int ToInt32(int b0, int b1, int b2, int b3)
        {
            int value = b0 << 24;
            value += b1 << 16;
            value += b2 << 8;
            value += b3;
            return value;
        }

        /// <summary>
        /// Chocoaサーバーで利用されているIPAddress型をIPAddress型に変換します。
        /// </summary>
        /// <param name="chocoaIPAddress">Chocoaサーバーで利用されているIPAddress型の数値</param>
        /// <returns>IPアドレス型</returns>
        public static IPAddress ToIPAddress(int chocoaIPAddress)
        {
            // Shift binds tighter than &, and >> on a negative int copies the sign bit, so the
            // 0xff mask is what keeps b0 at 192 for -1062731775.
            int b0 = chocoaIPAddress >> 24 & 0xff;
            int b1 = chocoaIPAddress >> 16 & 0xff;
            int b2 = chocoaIPAddress >> 8 & 0xff;
            int b3 = chocoaIPAddress & 0xff;

            string ipText = string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}.{2}.{3}",
                b0,
                b1,
                b2,
                b3);

            IPAddress ret = null;
            if (IPAddress.TryParse(ipText, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
    }
}
