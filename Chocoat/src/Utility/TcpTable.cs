/*
 * Takes a snapshot of the machine's IPv4 TCP connection table through the Windows GetTcpTable call
 * and holds it as a list of TcpRow items. Current asks for the needed buffer size, allocates it,
 * reads the row count and each fixed-size row, and copies every row into a new collection. The
 * private constructor leaves Current as the only way to get an instance, and a snapshot is not
 * refreshed afterwards. The CollectionBase hooks reject any item whose exact type is not TcpRow,
 * and AlreadyPortUse scans the snapshot for a local port.
 */
namespace Chocoat.Utility
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Chocoat.Properties;

    /// <summary>
    /// TcpTableのテーブルのリストを所持したクラスです。
    /// </summary>
    public sealed class TcpTable : CollectionBase
    {
        /// <summary>
        /// NativeMethodsです。
        /// </summary>
        internal static class NativeMethods
        {
            /// <summary>
            /// Return codes of GetTcpTable; Current compares against NO_ERROR and
            /// ERROR_INSUFFICIENT_BUFFER, and any other result leaves the table empty.
            /// </summary>
            public const short NO_ERROR = 0;
            public const short ERROR_NOT_SUPPORTED = 50;
            public const short ERROR_INVALID_PARAMETER = 87;
            public const short ERROR_INSUFFICIENT_BUFFER = 122;

            [DllImport("iphlpapi.dll", EntryPoint = "GetTcpTable", CharSet = CharSet.Auto)]
            public static extern int GetTcpTable(IntPtr pTcpTable, ref int pdwSize, [MarshalAs(UnmanagedType.Bool)]bool bOrder);

            /// <summary>
            /// TCPテーブルです。
            /// </summary>
            public struct MIB_TCPROW
            {
                /// <summary>
                /// Five 32-bit fields in this order match the native row, 20 bytes each, which the
                /// offset arithmetic in Current relies on.
                /// </summary>
                public int dwState;
                public int dwLocalAddr;
                public int dwLocalPort;
                public int dwRemoteAddr;
                public int dwRemotePort;
            }
        }

        /// <summary>
        /// このオブジェクトを利用できるようにする場合のインスタンスを初期化を封じます。
        /// </summary>
        private TcpTable()
        {
        }

        /// <summary>
        /// 現在のTCPのテーブルのリストを取得します。
        /// </summary>
        public static TcpTable Current
        {
            get
            {
                int bytes = 0;

                // Invoke GetTcpTable to get count of buffer to pass in
                IntPtr pointerBuffer = IntPtr.Zero;

                TcpTable ret = new TcpTable();

                try
                {
                    // With a zero-size buffer the first call returns ERROR_INSUFFICIENT_BUFFER and
                    // writes the needed byte count into bytes; only then is memory allocated.
                    if (NativeMethods.GetTcpTable(pointerBuffer, ref bytes, false) == NativeMethods.ERROR_INSUFFICIENT_BUFFER)
                    {
                        pointerBuffer = Marshal.AllocHGlobal(bytes);

                        // The second call requests the rows sorted; any result other than NO_ERROR
                        // adds nothing.
                        if (NativeMethods.GetTcpTable(pointerBuffer, ref bytes, true) == NativeMethods.NO_ERROR)
                        {
                            // The buffer begins with a 4-byte row count, followed directly by the
                            // rows.
                            int tableLength = Marshal.ReadInt32(pointerBuffer);
                            int i = 0;
                            while (i < tableLength)
                            {
                                // Row i starts at 4 + i*20 bytes, so row 2 is read at offset 44.
                                IntPtr rowPointer = new IntPtr(pointerBuffer.ToInt64() + 4 + (i * Marshal.SizeOf(typeof(NativeMethods.MIB_TCPROW))));
                                NativeMethods.MIB_TCPROW row = (NativeMethods.MIB_TCPROW)Marshal.PtrToStructure(rowPointer, typeof(NativeMethods.MIB_TCPROW));
                                // TcpRow takes the state last, unlike the native field order, so
                                // the arguments are reordered here.
                                ret.List.Add(new TcpRow(row.dwLocalAddr, row.dwLocalPort, row.dwRemoteAddr, row.dwRemotePort, row.dwState));
                                i++;
                            }
                        }
                    }
                }
                finally
                {
                    // Runs on every path, including when no allocation happened and pointerBuffer
                    // is still IntPtr.Zero.
                    Marshal.FreeHGlobal(pointerBuffer);
                }

                return ret;
            }
        }

        /// <summary>
        /// インデクサです。
        /// </summary>
        /// <param name="index">リストのインデックス</param>
        /// <returns>TCPのテーブルのインスタンス</returns>
        public TcpRow this[int index]
        {
            get
            {
                // An out-of-range index throws from the underlying list; this indexer has no
                // setter.
                return (TcpRow)this.List[index];
            }
        }

        /// <summary>
        /// Insert処理時にチェック処理を行います。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="value">追加する値</param>
        protected override void OnInsert(int index, object value)
        {
            if (value.GetType() != typeof(TcpRow))
            {
                ThrowArgumentException("value", value);
            }
        }

        /// <summary>
        /// Remove処理時にチェック処理を行います。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="value">削除する現在の値</param>
        protected override void OnRemove(int index, object value)
        {
            if (value.GetType() != typeof(TcpRow))
            {
                ThrowArgumentException("value", value);
            }
        }

        /// <summary>
        /// Set処理時にチェック処理を行います。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="oldValue">現在の値</param>
        /// <param name="newValue">新しい値</param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (newValue.GetType() != typeof(TcpRow))
            {
                ThrowArgumentException("newValue", newValue);
            }
        }

        /// <summary>
        /// 追加・削除・更新が行われるたびに値のチェック処理を行います。
        /// </summary>
        /// <param name="value">値</param>
        protected override void OnValidate(object value)
        {
            // CollectionBase calls this before adding, removing or replacing an item; the
            // exact-type test also rejects subclasses of TcpRow.
            if (value.GetType() != typeof(TcpRow))
            {
                ThrowArgumentException("value", value);
            }
        }

        /// <summary>
        /// 引数が不正な場合の例外です。
        /// </summary>
        /// <param name="argName">引数名</param>
        /// <param name="value">値</param>
        private static void ThrowArgumentException(string argName, object value)
        {
            // The resource text receives the argument name, the expected type and the actual type
            // as format arguments 0, 1 and 2.
            string message = string.Format(
                CultureInfo.CurrentCulture,
                Resources.CollectionOnMethodArgumentExceptionMessage,
                argName,
                typeof(TcpRow),
                value.GetType()
                );

            throw new ArgumentException(message, argName);
        }

        /// <summary>
        /// 指定したポートがTCPテーブル内に含まれているかどうかを取得します。
        /// </summary>
        /// <param name="port">ポート</param>
        /// <returns>すでに使用されているポートの場合はtrue、そうでない場合はfalseを返します。</returns>
        public bool AlreadyPortUse(int port)
        {
            // A linear scan that stops at the first row whose LocalPort equals port; an empty
            // table returns false.
            foreach (TcpRow cur in this.List)
            {
                if (cur.LocalPort == port)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
