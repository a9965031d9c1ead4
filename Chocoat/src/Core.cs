/*
 * Wraps the CHOCOA.Application automation object in a typed .NET class. Start creates the object
 * by its ProgID and registers this instance as its event sink through a COM connection point; Stop
 * unregisters the sink and releases the object. Every operation reaches the object late-bound
 * through one of two private InvokeMember helpers, which return null when no object exists, so
 * most public members check IsStart first and otherwise return false, 0, null or an empty array.
 * Out values come back through argument slots that a ParameterModifier marks as by-reference. In
 * the other direction, the client calls the IChocoaEvents methods implemented here, which turn raw
 * codes and values into event-argument objects and raise the matching public events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace Chocoat
{
    /// <summary>ChocoaIRCライブラリです。
    public sealed class Core: IDisposable, IChocoat, IChocoaEvents
    {
        #region Fileds

        /// <summary>
        /// The late-bound client object. It is non-null exactly while IsStart reports true, and it
        /// is the target of every InvokeMember call.
        /// </summary>
        private object _ccapi;

        /// <summary>
        /// Token returned by Advise in Start, which Stop passes to Unadvise to remove this sink
        /// again. It only means something while _connectionPoint is set.
        /// </summary>
        private int _cookie;

        /// <summary>
        /// Connection point the sink is registered with; Stop unregisters it there.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint _connectionPoint;
        /// <summary>
        /// Set by the first Dispose call on either path, so a second Dispose skips Stop. Nothing
        /// else in the class reads it.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructors & Destructor

        /// <summary>Coreクラスの新しいインスタンスを初期化します。
        public Core()
        {
        }

        /// <summary>デストラクタを実行します。
        ~Core()
        {
            // Passes false, so the finalizer does not call Stop: the connection point and the COM
            // wrapper are not touched when the instance is collected without Dispose.
            this.Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>ライブラリを開始します。
        /// <returns>ライブラリが正常に開始した時は true、開始に失敗した時は false。</returns>
        public bool Start()
        {
            // When the client already exists, Start returns true at once without creating a second
            // object or advising again.
            if (_ccapi == null)
            {
                try
                {
                    // CreateObject activates the class registered under the ProgID; when none is
                    // registered on this machine it throws, which also leads to false.
                    _ccapi = Microsoft.VisualBasic.Interaction.CreateObject("CHOCOA.Application");
                    if (_ccapi != null)
                    {
                        // Casting a COM object to an interface queries it for that interface. An
                        // object without connection points makes this cast throw an
                        // InvalidCastException, and the catch below turns that into a false
                        // return.
                        var container = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)_ccapi;
                        // The IID is read from the GuidAttribute on IChocoaEvents, so the
                        // connection point looked up is the one for the interface this class
                        // implements as a sink. If that attribute is absent, indexing the empty
                        // array throws, which also ends in false.
                        var attributes = (System.Runtime.InteropServices.GuidAttribute[])typeof(IChocoaEvents).GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                        var guid = new Guid(attributes[0].Value);
                        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;
                        container.FindConnectionPoint(ref guid, out connectionPoint);
                        // When no connection point comes back, no sink is registered but Start
                        // still returns true: the calling methods work, while none of the events
                        // below can fire.
                        if (connectionPoint != null)
                        {
                            // Advise hands this instance to the client, which from then on calls
                            // the IChocoaEvents methods below. The cookie is kept so Stop can
                            // unregister the sink.
                            connectionPoint.Advise(this, out _cookie);
                            _connectionPoint = connectionPoint;
                        }
                        return true;
                    }
                }
                catch
                {
                    // Any exception while creating or connecting the client is swallowed and turns
                    // into a false return; a client already created is released again.
                    this.Stop();
                }
                // Reached when CreateObject returned null or any step above threw.
                return false;
            }
            return true;
        }

        /// <summary>ライブラリを終了します。
        public void Stop()
        {
            // Does nothing when the library is not started, so calling Stop before Start or a
            // second time has no effect.
            if (_ccapi != null)
            {
                // The sink is unregistered first, so the client calls this instance no more.
                if (_connectionPoint != null)
                {
                    try
                    {
                        _connectionPoint.Unadvise(_cookie);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // A client that has already exited holds no sink to release.
                    }
                    // Cleared whether or not Unadvise succeeded, so a later Stop does not try to
                    // unregister again.
                    _connectionPoint = null;
                }
                // Releasing the wrapper and clearing the field makes IsStart false, so every later
                // call returns its default value until Start is called again.
                // A client that runs as managed code is no COM wrapper and has nothing to release.
                if (System.Runtime.InteropServices.Marshal.IsComObject(_ccapi))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_ccapi);
                }
                _ccapi = null;
            }
        }

        #region IDisposable メンバ

        /// <summary>このクラスによって使用された全てのリソースを解放します。
        /// GC.SuppressFinalize を呼び出して、ファイナライザがオブジェクトを終了しないようにします。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After Dispose has run, the finalizer would only set the flag again, so the instance
            // is removed from finalization.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>このクラスによって使用された全てのリソースを解放します。</summary>
        /// <param name="disposing">Dispose メソッドは true、ファイナライザは false。</param>
        private void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing == true)
                {
                    this.Stop();
                }
            }
            // Set outside the check, so the finalizer path also marks the instance as disposed.
            _disposed = true;
        }

        /// <summary>内部メソッドを実行します。</summary>
        /// <param name="methodName">メソッド名。</param>
        /// <param name="flags">メソッドを検索するために使用する解析規則。</param>
        /// <param name="args">実行するメソッドの引数の一覧。</param>
        /// <returns>メソッドが返す値。</returns>
        private object InvokeMember(string methodName, BindingFlags flags, params object[] args)
        {
            // Returns null without touching the client when it has not been started. Callers that
            // cast the result check IsStart beforehand, because unboxing null to bool or int would
            // throw.
            if (_ccapi != null)
            {
                Type type = _ccapi.GetType();
                // Binding goes through the object's runtime type, which for a COM object
                // dispatches the member by name. The invariant culture makes argument conversion
                // independent of the current thread's culture. A null args array calls the member
                // with no arguments.
                return type.InvokeMember(methodName, flags, null, _ccapi, args, CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <summary>内部メソッドを実行します。</summary>
        /// <param name="methodName">メソッド名。</param>
        /// <param name="flags">メソッドを検索するために使用する解析規則。</param>
        /// <param name="args">実行するメソッドの引数の一覧。</param>
        /// <param name="mode">実行するメソッドの引数の型の一覧。</param>
        /// <returns>メソッドが返す値。</returns>
        private object InvokeMember(string methodName, BindingFlags flags, object[] args, ParameterModifier[] mode)
        {
            if (_ccapi != null)
            {
                Type type = _ccapi.GetType();
                // Works like the overload above, but the modifier array marks by-reference slots.
                // For each slot flagged true, the value the COM method writes back replaces that
                // entry of args. Callers rely on this when they read results such as args[2] after
                // the call.
                return type.InvokeMember(methodName, flags, null, _ccapi, args, mode, CultureInfo.InvariantCulture, null);
            }
            return null;
        }

        /// <summary>RetVale修飾子を設定します。</summary>
        /// <param name="modes">修飾子の種類。</param>
        /// <returns>System.Reflection.ParameterModifier の配列。</returns>
        private static ParameterModifier[] CreateParameterModifier(params bool[] modes)
        {
            // Builds one modifier with one flag per argument, in argument order, so modes needs as
            // many entries as the args array it is paired with. Example: (false, true, true)
            // passes the first of three arguments by value and the second and third by reference.
            var pm = new ParameterModifier(modes.Length);
            for (int i = 0; i < modes.Length; i++)
            {
                pm[i] = modes[i];
            }
            // InvokeMember takes an array of modifiers, so the single modifier that covers all
            // arguments is wrapped in a one-element array.
            var mode = new ParameterModifier[1];
            mode[0] = pm;
            return mode;
        }

        #endregion
        #region IChcoat メンバ

        #region Properties

        /// <summary>ライブラリが開始されているか確認します。</summary>
        /// <returns>ライブラリが開始されている場合は true、開始されていない場合は false。</returns>
        public bool IsStart
        {
            get
            {
                // Depends only on the client field: it is true from a successful Start until Stop,
                // whether or not an event sink was registered.
                return _ccapi != null;
            }
        }

        /// <summary>CHOCOAのバージョンを取得します。</summary>
        public string Version
        {
            get
            {
                if (this.IsStart)
                {
                    // A single slot, marked by reference below, that GetVersion fills. The
                    // method's bool return reports success. Null is returned when it is false or
                    // when the library is not started.
                    object[] version = { string.Empty };
                    ParameterModifier[] retvalue = CreateParameterModifier(true);
                    if ((bool)InvokeMember("GetVersion", BindingFlags.InvokeMethod, version, retvalue))
                    {
                        return (string)version[0];
                    }
                }
                return null;
            }
        }

        /// <summary>CHOCOAで登録されているサーバ設定数を取得します。</summary>
        public int SettingServerCount
        {
            get
            {
                if (this.IsStart)
                {
                    // Returns 0 when not started. GetSettingServerNames uses this count as the
                    // highest server ID to query, counting from 1.
                    return (int)InvokeMember("GetSettingCount", BindingFlags.InvokeMethod);
                }
                return 0;
            }
        }

        #endregion

        #region Functions

        #region ChocoaIRC操作

        /// <summary>ChocoaWindowを隠します。</summary>
        public void HideWindow()
        {
            if (this.IsStart)
            {
                // C# takes a lone null argument as the params array itself, so HideWnd is called
                // with no arguments at all.
                InvokeMember("HideWnd", BindingFlags.InvokeMethod, null);
            }
        }
        /// <summary>ChocoaWindowを隠します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        public void HideWindow(int serverID)
        {
            if (this.IsStart)
            {
                InvokeMember("HideWndEx", BindingFlags.InvokeMethod, serverID);
            }
        }

        /// <summary>ChocoaWindowを再表示します。</summary>
        public void ShowWindow()
        {
            if (this.IsStart)
            {
                // As in HideWindow, the null stands for an empty argument list, not for one null
                // argument.
                InvokeMember("ShowWnd", BindingFlags.InvokeMethod, null);
            }
        }

        /// <summary>ChocoaWindowを再表示します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        public void ShowWindow(int serverID)
        {
            if (this.IsStart)
            {
                InvokeMember("ShowWndEx", BindingFlags.InvokeMethod, serverID);
            }
        }

        /// <summary>ChocoaWindowのStatus を取得します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <returns>ChocoaWindowが表示されている時は true、非表示の時は false。</returns>
        public bool IsShowWindow(int serverID)
        {
            if (this.IsStart)
            {
                // The result is unboxed directly as bool, unlike IsConnect, which also accepts a
                // numeric answer.
                return (bool)InvokeMember("IsShowWnd", BindingFlags.InvokeMethod, serverID);
            }
            return false;
        }

        /// <summary>設定を行うIRCサーバ名を取得します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <returns>IRCサーバ名。</returns>
        public string GetSettingServerName(int serverID)
        {
            if (this.IsStart)
            {
                var settingName = (string)InvokeMember("GetSettingAtEx", BindingFlags.InvokeMethod, serverID);
                // An empty name from the client is reported as null, the same value returned when
                // not started, so callers only need to test for null.
                if (!string.IsNullOrEmpty(settingName))
                {
                    return settingName;
                }
            }
            return null;
        }

        /// <summary>サーバ名を配列にして取得します。</summary>
        /// <returns>サーバ名の配列。</returns>
        public string[] GetSettingServerNames()
        {
            if (this.IsStart)
            {
                var count = this.SettingServerCount;
                var names = new System.Collections.Generic.List<string>();
                // Queries IDs 1 through count; with a count of 3 that is IDs 1, 2 and 3. Empty
                // names are skipped, so the array can be shorter than the count, and a name's
                // index plus one is then no longer its ID.
                for (int i = 0; i < count; i++)
                {
                    var name = this.GetSettingServerName(i + 1);
                    if (!string.IsNullOrEmpty(name))
                    {
                        names.Add(name);
                    }
                }
                return names.ToArray();
            }
            // When not started the result is an empty array, never null, so callers can iterate
            // without a null check.
            return new string[0];
        }

        /// <summary>サーバIDを取得します。</summary>
        /// <param name="settingName">サーバ名</param>
        /// <returns>サーバID。</returns>
        public int FindServerID(string settingName)
        {
            if (this.IsStart)
            {
                // Returns 0 when not started. GetConnectedServerList passes whatever ID comes back
                // straight to IsConnect.
                return (int)InvokeMember("FindServEx", BindingFlags.InvokeMethod, settingName);
            }
            return 0;
        }

        /// <summary>指定されたサーバと接続しているか確認します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <returns>接続している場合はture、未接続の場合はfalse。</returns>
        public bool IsConnect(int serverID)
        {
            if (this.IsStart)
            {
                var result = InvokeMember("IsConnect", BindingFlags.InvokeMethod, serverID);
                // The client may answer with a boolean or a number. A number counts as connected
                // when it is non-zero, so 1 gives true and 0 gives false. A result of any other
                // type makes the int cast throw.
                if (result is bool)
                {
                    return (bool)result;
                }
                else
                {
                    return (int)result != 0;
                }
            }
            return false;
        }

        #endregion

        #region ChokoaIRC スクリプト操作

        /// <summary>スクリプトのサービス名を名前変更可能か確認します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="scriptServiceName">スクリプトサービス名。</param>
        /// <returns>スクリプトサービス名を名前変更できる場合は true、できない場合は false。</returns>
        public bool CheckScriptServiceName(int serverID, string scriptServiceName)
        {
            if (this.IsStart)
            {
                object[] args = new object[2] { serverID, scriptServiceName };
                // The service name slot is marked by reference and the server ID by value. Only
                // the bool return is read, so anything written back into args is discarded.
                ParameterModifier[] mode = CreateParameterModifier(false, true);
                return (bool)InvokeMember("ChkServiceName", BindingFlags.InvokeMethod, args, mode);
            }
            return false;
        }

        /// <summary>スクリプトを登録します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="script">スクリプト内容。</param>
        /// <param name="isSave">スクリプトをiniファイルに保存する場合は true、保存しない場合は false。</param>
        /// <param name="scriptServiceName">スクリプトサービス名が格納されます。</param>
        /// <returns>スクリプトが正常に登録された時は true、失敗した時は false。</returns>
        public bool RegisterScript(int serverID, string script, bool isSave, out string scriptServiceName)
        {
            // Assigned before anything else, so the out parameter has a value on every path. It
            // stays empty when not started or when registration fails, and it also seeds the
            // by-reference slot the client fills.
            scriptServiceName = string.Empty;
            if (this.IsStart)
            {
                object[] args = new object[4] { serverID, script, scriptServiceName, isSave };
                // The flags match the four slots: server ID and isSave by value, script and
                // service name by reference. On success the name the client assigned is read back
                // from slot 2.
                ParameterModifier[] mode = CreateParameterModifier(false, true, true, false);
                if ((bool)InvokeMember("RegScript", BindingFlags.InvokeMethod, args, mode))
                {
                    scriptServiceName = (string)args[2];
                    return true;
                }
            }
            return false;
        }

        /// <summary>スクリプトを削除します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="scriptServiceName">削除するスクリプトサービス名。</param>
        /// <returns>スクリプトが正常に削除された時は true、失敗した時は false。</returns>
        public bool DeleteScript(int serverID, string scriptServiceName)
        {
            if (this.IsStart)
            {
                // Same argument layout as CheckScriptServiceName; the name must be one returned by
                // a successful registration. GetNick uses this to remove its temporary function.
                object[] args = new object[2] { serverID, scriptServiceName };
                ParameterModifier[] mode = CreateParameterModifier(false, true);
                return (bool)InvokeMember("DelScript", BindingFlags.InvokeMethod, args, mode);
            }
            return false;
        }

        /// <summary>スクリプトを登録します。 RegisterScript と異なり、save 変数と、存在しない関数を指定 する機能が存在しません。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="script">スクリプト内容。</param>
        /// <param name="scriptServiceName">スクリプトサービス名が格納されます。</param>
        /// <returns>スクリプトが正常に登録された時は true、失敗した時は false。</returns>
        public bool RegisterScriptFunction(int serverID, string script, out string scriptServiceName)
        {
            // Same scheme as RegisterScript without the isSave slot. The three flags cover server
            // ID by value and script and service name by reference, and the name is read back from
            // slot 2.
            scriptServiceName = string.Empty;
            if (this.IsStart)
            {
                object[] args = new object[3] { serverID, script, scriptServiceName };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                if ((bool)InvokeMember("RegScriptFunc", BindingFlags.InvokeMethod, args, mode))
                {
                    scriptServiceName = (string)args[2];
                    return true;
                }
            }
            return false;
        }

        /// <summary>スクリプトを実行し、リターン値を受け取ります。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="scriptServiceName">スクリプトサービス名。</param>
        /// <returns>スクリプトが正常に実行された時は true、実行に失敗した時はfalse。</returns>
        public bool ExecuteScript(int serverID, string scriptServiceName, out string result)
        {
            // Starts as an empty string, so on failure callers see string.Empty rather than null;
            // GetNick converts that case to null itself.
            result = string.Empty;
            if (this.IsStart)
            {
                // The service name slot holds the call path built by the caller, such as the one
                // GetNick passes. The third slot receives the script's result by reference.
                object[] args = new object[3] { serverID, scriptServiceName, result };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                if ((bool)InvokeMember("ExecScript", BindingFlags.InvokeMethod, args, mode))
                {
                    result = (string)args[2];
                    return true;
                }
            }
            return false;
        }

        /// <summary>スクリプト用変数に値を格納します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="type"> $vaX, $vbX, $vsX, $vnick, $vpw, $vreason など。</param>
        /// <param name="value">設定する値。</param>
        /// <returns>値が正常に格納された時は true、格納に失敗した時は false。</returns>
        public bool SetVariable(int serverID, string type, string value)
        {
            if (this.IsStart)
            {
                // Uses the params overload without modifiers, so all three values are passed by
                // value and the client's bool answer is passed on unchanged.
                if ((bool)InvokeMember("SetVariableEx", BindingFlags.InvokeMethod, serverID, type, value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>スクリプト用変数の値を取得します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="type"> $vaX, $vbX $vsX, $vnick, $vpw, $vreason など。</param>
        /// <returns>値が格納された文字列。</returns>
        public string GetVariable(int serverID, string type)
        {
            if (this.IsStart)
            {
                // The third slot starts empty and the client fills it by reference. Null is
                // returned both when not started and when the client reports failure, so failure
                // can be told apart from a stored empty value.
                object[] args = new object[3] { serverID, type, string.Empty };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                if ((bool)InvokeMember("GetVariable", BindingFlags.InvokeMethod, args, mode))
                {
                    return (string)args[2];
                }
            }
            return null;
        }

        #endregion

        #region ChocoaIRC IRC操作

        /// <summary>接続中のサーバ一覧を配列にして取得します。</summary>
        /// <returns>接続中のサーバ一覧の配列。</returns>
        public string[] GetConnectedServerList()
        {
            if (this.IsStart)
            {
                // Both slots are by reference: the first receives the server names separated by
                // spaces, and the int in the second is written back as well but never read here.
                object[] args = { string.Empty, 0 };
                ParameterModifier[] mode = CreateParameterModifier(true, true);
                if ((bool)InvokeMember("GetServList", BindingFlags.InvokeMethod, args, mode))
                {
                    var list = new System.Collections.Generic.List<string>();
                    // Each name is resolved to its ID and kept only when IsConnect confirms it,
                    // which costs two more client calls per name. Example: "a b" splits into a and
                    // b, and if only b is connected the result is { "b" }. An empty list string
                    // splits into one empty name, which goes through the same lookup.
                    string[] items = ((string)args[0]).Split(new char[] { ' ' });
                    for (int i = 0; i < items.Length; i++)
                    {
                        string settingName = items[i];
                        int serverID = this.FindServerID(settingName);
                        if (this.IsConnect(serverID))
                        {
                            list.Add(settingName);
                        }
                    }
                    return list.ToArray();
                }
            }
            return new string[0];
        }

        /// <summary>チャンネル一覧を配列にして取得します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <returns>チャンネル一覧の配列。</returns>
        public string[] GetChannelList(int serverID)
        {
            // The connection check comes first and short-circuits, so for an unconnected server
            // GetChanList is never called and an empty array is returned.
            if (this.IsStart && this.IsConnect(serverID))
            {
                object[] args = new object[3] { serverID, string.Empty, 0 };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                if ((bool)InvokeMember("GetChanList", BindingFlags.InvokeMethod, args, mode))
                {
                    // Names come back as one space-separated string. An empty string splits into a
                    // one-element array holding an empty string, not into an empty array.
                    return ((string)args[1]).Split(new char[] { ' ' });
                }
            }
            return new string[0];
        }

        /// <summary>指定したチャンネルの ユーザ一 覧を配列に して取得します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="channel">チャンネル名。</param>
        /// <returns>チャンネルのユーザ一覧の配列。</returns>
        public string[] GetChannelUserList(int serverID, string channel)
        {
            if (this.IsStart && this.IsConnect(serverID))
            {
                // The channel, list and count slots are all by reference, matching the four flags
                // below; the int count slot is written back but not read.
                object[] args = new object[4] { serverID, channel, string.Empty, 0 };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true, true);
                if ((bool)InvokeMember("GetChanUserList", BindingFlags.InvokeMethod, args, mode))
                {
                    // Split the same way as in GetChannelList, so an empty user list also gives
                    // one empty entry.
                    return ((string)args[2]).Split(new char[] { ' ' });
                }
            }
            return new string[0];
        }

        /// <summary>メッセージを送信します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="channel">チャンネル名。</param>
        /// <param name="message">メッセージの内容。</param>
        /// <returns>メッセージが正常に送信された時は true、送信に失敗した時は false。</returns>
        public bool SendPrivateMessage(int serverID, string channel, string message)
        {
            if (this.IsStart && this.IsConnect(serverID))
            {
                // Channel and message are marked by reference although only the bool return is
                // used. An unconnected server gives false without any call to the client.
                object[] args = new object[3] { serverID, channel, message };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                return (bool)InvokeMember("PrivMessage", BindingFlags.InvokeMethod, args, mode);
            }
            return false;
        }

        /// <summary>リプライメッセージを送信します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="channel">チャンネル名。</param>
        /// <param name="message">メッセージの内容。</param>
        /// <returns>メッセージが正常に送信された時は true、送信に失敗した時は false。</returns>
        public bool SendNoticeMessage(int serverID, string channel, string message)
        {
            if (this.IsStart && this.IsConnect(serverID))
            {
                // Same argument layout and connection check as SendPrivateMessage, sent through
                // the client's NoticeMessage method.
                object[] args = new object[3] { serverID, channel, message };
                ParameterModifier[] mode = CreateParameterModifier(false, true, true);
                return (bool)InvokeMember("NoticeMessage", BindingFlags.InvokeMethod, args, mode);
            }
            return false;
        }

        /// <summary>ニックネームを変更します。</summary>
        /// <param name="serverID">サーバID (1～)</param>
        /// <param name="newNick">新しいニックネーム</param>
        /// <returns>ニックネームが正常に変更された時は true、変更に失敗した時は false。</returns>
        public bool ChangeNick(int serverID, string newNick)
        {
            if (this.IsStart && this.IsConnect(serverID))
            {
                // The new nick goes by reference and the server ID by value. False comes back
                // without a call when the server is not connected.
                object[] args = new object[2] { serverID, newNick };
                ParameterModifier[] mode = CreateParameterModifier(false, true);
                return (bool)InvokeMember("Nick", BindingFlags.InvokeMethod, args, mode);
            }
            return false;
        }

        #endregion

        #endregion

        #endregion

        #region イベントサポート有効化

        /// <summary>
        /// A set-only switch forwarded to the client's MessageEvent property. It does not check
        /// IsStart: before Start nothing reaches a client, yet ChangeSupportMessageEvent is still
        /// raised with the value.
        /// </summary>
        public bool SupportMessageEvent
        {
            set
            {
                InvokeMember("MessageEvent", BindingFlags.SetProperty, value);
                if (this.ChangeSupportMessageEvent != null)
                {
                    this.ChangeSupportMessageEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly can observe the switch. The event args carry the
        /// value that was just set.
        /// </summary>
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportMessageEvent;

        /// <summary>
        /// Same pattern as SupportMessageEvent, forwarding to the client's CTCPMessageEvent
        /// property and raising ChangeSupportCTCPMessageEvent.
        /// </summary>
        public bool SupportCTCPMessageEvent
        {
            set
            {
                InvokeMember("CTCPMessageEvent", BindingFlags.SetProperty, value);
                if (this.ChangeSupportCTCPMessageEvent != null)
                {
                    this.ChangeSupportCTCPMessageEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportCTCPMessageEvent;

        /// <summary>
        /// Same pattern, forwarding to the IRCEvent property. Events arriving through it are routed
        /// by IRCEvent and the code map below.
        /// </summary>
        public bool SupportIRCEvent
        {
            set
            {
                InvokeMember("IRCEvent", BindingFlags.SetProperty, value);
                if (this.ChangeSupportIRCEvent != null)
                {
                    this.ChangeSupportIRCEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportIRCEvent;

        /// <summary>
        /// Same pattern, forwarding to the client's ScriptEvent property and raising
        /// ChangeSupportScriptEvent.
        /// </summary>
        public bool SupportScriptEvent
        {
            set
            {
                InvokeMember("ScriptEvent", BindingFlags.SetProperty, value);
                if (this.ChangeSupportScriptEvent != null)
                {
                    this.ChangeSupportScriptEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportScriptEvent;

        /// <summary>
        /// Same pattern, forwarding to the NumericMessageEvent property and raising
        /// ChangeSupportNumericMessageEvent.
        /// </summary>
        public bool SupportNumericMessageEvent
        {
            set
            {
                InvokeMember("NumericMessageEvent", BindingFlags.SetProperty, value);
                if(this.ChangeSupportNumericMessageEvent != null)
                {
                    this.ChangeSupportNumericMessageEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportNumericMessageEvent;

        /// <summary>
        /// Same pattern, forwarding to the ChocoaEvent property, whose callbacks feed
        /// ChocoaWindowEvent.
        /// </summary>
        public bool SupportChocoaEvent
        {
            set
            {
                InvokeMember("ChocoaEvent", BindingFlags.SetProperty, value);
                if (this.ChangeSupportChocoaEvent != null)
                {
                    this.ChangeSupportChocoaEvent(this, new SupportPropertyChangedEventArgs(value));
                }
            }
        }
        internal event EventHandler<SupportPropertyChangedEventArgs> ChangeSupportChocoaEvent;
        #endregion
        #region IChocoaEvents メンバ

        /// <summary>
        /// Called by the client through the connection point. MessageType 1 maps to NoticeMessage,
        /// while 0 and every other value map to PrivMessage. Both kinds reach subscribers through
        /// the single MessageEvent.
        /// </summary>
        void IChocoaEvents.MessageEvent(string SettingNM, string Channel, string Nick, string Address, short MessageType, string Message)
        {
            var type = Chocoat.MessageType.PrivMessage;
            if (MessageType == 1)
            {
                type = Chocoat.MessageType.NoticeMessage;
            }
            OnMessageEvent(new MessageEventArgs(SettingNM, Channel, Nick, Address, type, Message));
        }

        /// <summary>
        /// MessageType 1 maps to CTCPReplyMessage and every other value to CTCPMessage. The result
        /// is raised through the same MessageEvent as ordinary messages, so subscribers tell the
        /// kinds apart by the type.
        /// </summary>
        void IChocoaEvents.CTCPMessageEvent(string SettingNM, string Channel, string Nick, string Address, short MessageType, string Message)
        {
            var type = Chocoat.MessageType.CTCPMessage;
            if (MessageType == 1)
            {
                type = Chocoat.MessageType.CTCPReplyMessage;
            }
            OnMessageEvent(new MessageEventArgs(SettingNM, Channel, Nick, Address, type, Message));
        }

        /// <summary>
        /// Maps IRC event codes to their handlers. CreateIRCEventMap builds it on first use, and it
        /// is never changed afterwards.
        /// </summary>
        private Dictionary<int, Action<string, string>> _eventMap = null;

        void IChocoaEvents.IRCEvent(string SettingNM, int MessageType, string ReValue)
        {
            // Builds the map on the first callback. Example: code 5 raises IRCJoinEvent with the
            // setting name and the raw value, while a code without an entry, such as 6, raises
            // nothing.
            this.CreateIRCEventMap();

            if (_eventMap.ContainsKey(MessageType))
            {
                var action = _eventMap[MessageType];
                action(SettingNM, ReValue);
            }
        }

        /// <summary>
        /// A nested delegate, so inside this class the name Action&lt;T1, T2&gt; resolves to it and
        /// not to System.Action.
        /// </summary>
        private delegate void Action<T1, T2>(T1 obj1, T2 obj2);

        private void CreateIRCEventMap()
        {
            if (_eventMap == null)
            {
                // Each of the thirteen entries wraps the two strings from IRCEvent in the matching
                // event-args type and raises that event. Adding an entry is all it takes to route
                // another code.
                _eventMap = new Dictionary<int, Action<string, string>>()
                {
                    {4, (string settingServerName, string returnValue) => { OnIRCNickEvent(new IRCNickEventArgs(settingServerName, returnValue)); }},
                    {5, (string settingServerName, string returnValue) => { OnIRCJoinEvent(new IRCJoinEventArgs(settingServerName, returnValue)); }},
                    {8, (string settingServerName, string returnValue) => { OnIRCTopicEvent(new IRCTopicEventArgs(settingServerName, returnValue)); }},
                    {9, (string settingServerName, string returnValue) => { OnIRCNamesEvent(new IRCNamesEventArgs(settingServerName, returnValue)); }},
                    {10, (string settingServerName, string returnValue) => { OnIRCPartEvent(new IRCPartEventArgs(settingServerName, returnValue)); }},
                    {11, (string settingServerName, string returnValue) => { OnIRCQuitEvent(new IRCQuitEventArgs(settingServerName, returnValue)); }},
                    {12, (string settingServerName, string returnValue) => { OnIRCModeEvent(new IRCModeEventArgs(settingServerName, returnValue)); }},
                    {14, (string settingServerName, string returnValue) => { OnIRCKickEvent(new IRCKickEventArgs(settingServerName, returnValue)); }},
                    {18, (string settingServerName, string returnValue) => { OnIRCInviteEvent(new IRCInviteEventArgs(settingServerName, returnValue)); }},
                    {22, (string settingServerName, string returnValue) => { OnIRCActionEvent(new IRCActionEventArgs(settingServerName, returnValue)); }},
                    {24, (string settingServerName, string returnValue) => { OnIRCIsonEvent(new IRCIsonEventArgs(settingServerName, returnValue)); }},
                    {25, (string settingServerName, string returnValue) => { OnIRCWhoisEvent(new IRCWhoisEventArgs(settingServerName, returnValue)); }},
                    {27, (string settingServerName, string returnValue) => { OnIRCWhoEvent(new IRCWhoEventArgs(settingServerName, returnValue)); }},
                };
            }
        }

        void IChocoaEvents.ScriptEvent(string SettingNM, short EventType, string ServiceNM, string FuncNM, string ReValue)
        {
            // Passed through unchanged; EventType stays the client's raw short value.
            OnScriptEvent(new ScriptEventArgs(SettingNM, EventType, ServiceNM, FuncNM, ReValue));
        }

        void IChocoaEvents.NumericMessageEvent(string SettingNM, int Numeric, string Message)
        {
            // Passed through unchanged. The numeric code and message reach the event args as
            // received from the client.
            OnNumericMessageEvent(new NumericMessageEventArgs(SettingNM, Numeric, Message));
        }

        void IChocoaEvents.ChocoaEvent(string SettingNM, string tp, object vaData)
        {
            // Upper-cased with the invariant culture, so "move" and "MOVE" both match regardless
            // of the thread's culture. Any other type string is ignored.
            var type = tp.ToUpper(CultureInfo.InvariantCulture);
            switch (type)
            {
                case "MOVE":
                case "SIZE":
                case "ACTIVEWINDOW":
                    // For these three types, vaData must be an int array with at least five
                    // entries. Its first five values are passed to ChocoaWindowEventArgs in order.
                    var rect = (int[])vaData;
                    OnChocoaWindowEvent(new ChocoaWindowEventArgs(SettingNM, rect[0], rect[1], rect[2], rect[3], rect[4]));
                    break;
            }
        }
        #endregion
        #region イベントハンドラ

        public event MessageEventHandler MessageEvent;
        /// <summary>
        /// Each On method checks for subscribers and invokes them synchronously on the thread that
        /// delivered the client's callback. With no subscribers, the event is dropped.
        /// </summary>
        private void OnMessageEvent(MessageEventArgs e)
        {
            if (this.MessageEvent != null)
            {
                this.MessageEvent(this, e);
            }
        }

        public event ScriptEventHandler ScriptEvent;
        private void OnScriptEvent(ScriptEventArgs e)
        {
            if (this.ScriptEvent != null)
            {
                this.ScriptEvent(this, e);
            }
        }

        public event IRCNickEventHandler IRCNickEvent;
        private void OnIRCNickEvent(IRCNickEventArgs e)
        {
            if (this.IRCNickEvent != null)
            {
                this.IRCNickEvent(this, e);
            }
        }
        public event IRCJoinEventHandler IRCJoinEvent;
        private void OnIRCJoinEvent(IRCJoinEventArgs e)
        {
            if (this.IRCJoinEvent != null)
            {
                this.IRCJoinEvent(this, e);
            }
        }
        public event IRCTopicEventHandler IRCTopicEvent;
        private void OnIRCTopicEvent(IRCTopicEventArgs e)
        {
            if (this.IRCTopicEvent != null)
            {
                this.IRCTopicEvent(this, e);
            }
        }
        public event IRCNamesEventHandler IRCNamesEvent;
        private void OnIRCNamesEvent(IRCNamesEventArgs e)
        {
            if (this.IRCNamesEvent != null)
            {
                this.IRCNamesEvent(this, e);
            }
        }
        public event IRCPartEventHandler IRCPartEvent;
        private void OnIRCPartEvent(IRCPartEventArgs e)
        {
            if (this.IRCPartEvent != null)
            {
                this.IRCPartEvent(this, e);
            }
        }
        public event IRCQuitEventHandler IRCQuitEvent;
        private void OnIRCQuitEvent(IRCQuitEventArgs e)
        {
            if (this.IRCQuitEvent != null)
            {
                this.IRCQuitEvent(this, e);
            }
        }
        public event IRCModeEventHandler IRCModeEvent;
        private void OnIRCModeEvent(IRCModeEventArgs e)
        {
            if (this.IRCModeEvent != null)
            {
                this.IRCModeEvent(this, e);
            }
        }
        public event IRCKickEventHandler IRCKickEvent;
        private void OnIRCKickEvent(IRCKickEventArgs e)
        {
            if (this.IRCKickEvent != null)
            {
                this.IRCKickEvent(this, e);
            }
        }
        public event IRCInviteEventHandler IRCInviteEvent;
        private void OnIRCInviteEvent(IRCInviteEventArgs e)
        {
            if (this.IRCInviteEvent != null)
            {
                this.IRCInviteEvent(this, e);
            }
        }
        public event IRCActionEventHandler IRCActionEvent;
        private void OnIRCActionEvent(IRCActionEventArgs e)
        {
            if (this.IRCActionEvent != null)
            {
                this.IRCActionEvent(this, e);
            }
        }
        public event IRCIsonEventHandler IRCIsonEvent;
        private void OnIRCIsonEvent(IRCIsonEventArgs e)
        {
            if (this.IRCIsonEvent != null)
            {
                this.IRCIsonEvent(this, e);
            }
        }
        public event IRCWhoisEventHandler IRCWhoisEvent;
        private void OnIRCWhoisEvent(IRCWhoisEventArgs e)
        {
            if (this.IRCWhoisEvent != null)
            {
                this.IRCWhoisEvent(this, e);
            }
        }
        public event IRCWhoEventHandler IRCWhoEvent;
        private void OnIRCWhoEvent(IRCWhoEventArgs e)
        {
            if (this.IRCWhoEvent != null)
            {
                this.IRCWhoEvent(this, e);
            }
        }

        public event NumericMessageEventHandler NumericMessageEvent;
        private void OnNumericMessageEvent(NumericMessageEventArgs e)
        {
            // Debug.WriteLine is compiled only into builds with DEBUG defined, so release builds
            // skip this trace of the event args.
            Debug.WriteLine(e);
            if (this.NumericMessageEvent != null)
            {
                this.NumericMessageEvent(this, e);
            }
        }

        public event ChocoaWindowEventHandler ChocoaWindowEvent;
        private void OnChocoaWindowEvent(ChocoaWindowEventArgs e)
        {
            if (this.ChocoaWindowEvent != null)
            {
                this.ChocoaWindowEvent(this, e);
            }
        }

        #endregion
        #region Helper Method

        public string GetNick(int serverID)
        {
            // The name of the temporary script function. It appears both in the registered script
            // text and in the call path built below.
            const string VARIABLE = "CHOCOAT_GET_NICK";
            // Doubled braces format as literal braces, so the script is the line /CHOCOAT_GET_NICK
            // followed by a braced block that holds /comresult $me.
            var script = string.Format(
                CultureInfo.InvariantCulture,
                "/{0}\r\n{{\r\n    /comresult $me\r\n}}",
                VARIABLE);
            string scriptServiceName;
            string result = null;
            // The service name comes from registration and is needed both to call the function and
            // to delete it afterwards.
            if (RegisterScriptFunction(serverID, script, out scriptServiceName))
            {
                // The call path joins service and function name: for a service named S the path is
                // /S.CHOCOAT_GET_NICK. A failed execution sets result back to null instead of the
                // empty string ExecuteScript leaves.
                if (!ExecuteScript(serverID, string.Format(CultureInfo.InvariantCulture, "/{0}.{1}", scriptServiceName, VARIABLE), out result))
                {
                    result = null;
                }
                // The function is registered anew on every call, so its service is deleted again.
                DeleteScript(serverID, scriptServiceName);
            }
            // Null when registration or execution fails, which includes the case where the library
            // is not started, because RegisterScriptFunction then returns false.
            return result;
        }
        #endregion
    }
}
