/*
 * Wraps a Core object in a component that can be placed on a designer surface. Public calls pass
 * straight through to the core, and every event the core raises is raised again from this
 * component with itself as the sender. Startup follows ISupportInitialize: between BeginInit and
 * EndInit, Start and SetEvents do nothing, and EndInit starts the core if Enable is still true.
 * Six support flags are kept in local fields. Setting one of them from outside sends all six to
 * the core, while change notices from the core only update the fields. In design mode no core is
 * created at all.
 */
using System;
using System.ComponentModel;
using Chocoat;

namespace Chocoat
{
    /// <summary>
    /// ChocoatComponents実装クラスです。
    /// </summary>
    [DefaultEvent("MessageEvent")]
    [DefaultProperty("Enable")]
    public sealed class ChocoatComponents : Component, ISupportInitialize, IChocoat
    {
        /// <summary>
        /// Created in InitializeComponent only outside design mode, and set back to null by
        /// Dispose. The pass-through members read it without a null check, so they need a live,
        /// undisposed core outside design mode.
        /// </summary>
        private Core _chocoatCore = null;
        /// <summary>
        /// Makes Dispose release the core at most once. It is set even when Dispose runs with
        /// disposing false.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// Backing value of Enable. The parameterless constructor sets it to true and the container
        /// constructor leaves it false. Start overwrites it with the result of the core's own
        /// Start.
        /// </summary>
        private bool _enable = false;
        /// <summary>
        /// True only between BeginInit and EndInit. While it is set, Start and SetEvents return
        /// without touching the core. Values assigned during initialization therefore reach the
        /// core only through the Start call in EndInit.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Local copies of the six support flags. The public setters write them and then push all
        /// six to the core. The handlers added in AddChocoaPropertiesEvents write them directly
        /// when the core reports a change.
        /// </summary>
        private bool _supportMessageEvent = false;
        private bool _supportCTCPMessageEvent = false;
        private bool _supportIRCEvent = false;
        private bool _supportScriptEvent = false;
        private bool _supportNumericMessageEvent = false;
        private bool _supportChocoaEvent = false;

        #region デザイナ生成コード
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public ChocoatComponents()
        {
            // This form has no site yet, so DesignMode reads false here and the core is always
            // created.
            this.InitializeComponent();
            // Assigned after InitializeComponent and starts nothing by itself. It only makes a
            // later EndInit, or an explicit check of Enable, start the core.
            _enable = true;
        }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="container">ChocoatComponentsコンテナ</param>
        public ChocoatComponents(System.ComponentModel.IContainer container)
        {
            // Adding to the container comes first so that, when the container assigns a site on
            // Add, DesignMode can see it. InitializeComponent can then skip creating the core
            // inside a designer.
            container.Add(this);
            // Unlike the parameterless constructor, Enable is left false here. EndInit therefore
            // does not start the core unless Enable is set to true before it runs.
            this.InitializeComponent();
        }

        /// <summary>
        /// 使用しているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            // Guards against a second call, so the core is disposed and cleared at most once even
            // if Dispose is called repeatedly.
            if (!_disposed)
            {
                // The core is released only on the disposing path. With disposing false it is left
                // alone. It can also be null here in design mode, which the null test covers.
                if (disposing && _chocoatCore != null)
                {
                    _chocoatCore.Dispose();
                    // Clearing the field makes Stop's null check skip the disposed core. The other
                    // members read the field without checking, so they cannot be used after this.
                    _chocoatCore = null;
                }
            }
            // Set outside the if so that the flag is true after any call, including one where
            // disposing is false and nothing was released.
            _disposed = true;

            // Forwarded on every call, repeated ones included, so the Component base class always
            // runs its own cleanup.
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネントの生成コード
        /// 生成コード編集ツールを使ってこの場所の生成コードを変更しないで下さい。編集は出来ますが、
        /// この場所のコードを変更した場合は編集ツールが利用出来ません。
        /// </summary>
        private void InitializeComponent()
        {
            if (!DesignMode)
            {
                _chocoatCore = new Core();
                AddChocoaEvents();
                AddChocoaPropertiesEvents();
            }
        }

        /// <summary>
        /// ChocoatのCCAPIイベントを追加します。
        /// </summary>
        private void AddChocoaEvents()
        {
            // Each core event is routed to the matching On method. The core's sender is dropped
            // and the On method passes this component instead, so subscribers see the component
            // rather than the core. The argument object the core built is handed on as is.
            _chocoatCore.MessageEvent +=
                new MessageEventHandler((sender, e) => OnMessageEvent(e));
            _chocoatCore.IRCNickEvent +=
                new IRCNickEventHandler((sender, e) => OnIRCNickEvent(e));
            _chocoatCore.IRCJoinEvent +=
                new IRCJoinEventHandler((sender, e) => OnIRCJoinEvent(e));
            _chocoatCore.IRCTopicEvent +=
                new IRCTopicEventHandler((sender, e) => OnIRCTopicEvent(e));
            _chocoatCore.IRCNamesEvent +=
                new IRCNamesEventHandler((sender, e) => OnIRCNamesEvent(e));
            _chocoatCore.IRCPartEvent +=
                new IRCPartEventHandler((sender, e) => OnIRCPartEvent(e));
            _chocoatCore.IRCQuitEvent +=
                new IRCQuitEventHandler((sender, e) => OnIRCQuitEvent(e));
            _chocoatCore.IRCModeEvent +=
                new IRCModeEventHandler((sender, e) => OnIRCModeEvent(e));
            _chocoatCore.IRCKickEvent +=
                new IRCKickEventHandler((sender, e) => OnIRCKickEvent(e));
            _chocoatCore.IRCInviteEvent +=
                new IRCInviteEventHandler((sender, e) => OnIRCInviteEvent(e));
            _chocoatCore.IRCActionEvent +=
                new IRCActionEventHandler((sender, e) => OnIRCActionEvent(e));
            _chocoatCore.IRCIsonEvent +=
                new IRCIsonEventHandler((sender, e) => OnIRCIsonEvent(e));
            _chocoatCore.IRCWhoisEvent +=
                new IRCWhoisEventHandler((sender, e) => OnIRCWhoisEvent(e));
            _chocoatCore.IRCWhoEvent +=
                new IRCWhoEventHandler((sender, e) => OnIRCWhoEvent(e));
            // These subscriptions are made once, from InitializeComponent, and no code here
            // removes them. They stay attached for as long as the core exists.
            _chocoatCore.ScriptEvent +=
                new ScriptEventHandler((sender, e) => OnScriptEvent(e));
            _chocoatCore.NumericMessageEvent +=
                new NumericMessageEventHandler((sender, e) => OnNumericMessageEvent(e));
            _chocoatCore.ChocoaWindowEvent +=
                new ChocoaWindowEventHandler((sender, e) => OnChocoaWindowEvent(e));
        }

        /// <summary>
        /// Chocoatのサポートプロパティ変更イベントを追加します。
        /// </summary>
        private void AddChocoaPropertiesEvents()
        {
            // The core reports changes to its support flags back here. The handlers assign the
            // fields, not the public properties, so a notice from the core does not call SetEvents
            // and push the values back to it.
            _chocoatCore.ChangeSupportMessageEvent +=
                (sender, e) => _supportMessageEvent = e.Value;
            _chocoatCore.ChangeSupportCTCPMessageEvent +=
                (sender, e) => _supportCTCPMessageEvent = e.Value;
            _chocoatCore.ChangeSupportIRCEvent +=
                (sender, e) => _supportIRCEvent = e.Value;
            _chocoatCore.ChangeSupportScriptEvent +=
                (sender, e) => _supportScriptEvent = e.Value;
            _chocoatCore.ChangeSupportNumericMessageEvent +=
                (sender, e) => _supportNumericMessageEvent = e.Value;
            _chocoatCore.ChangeSupportChocoaEvent +=
                (sender, e) => _supportChocoaEvent = e.Value;
        }
        #endregion

        /// <summary>
        /// CCAPIを有効にするかを取得、または設定します。
        /// </summary>
        [Category("Behavior")]
        [Description("CCAPIを有効にするかを取得、または設定します。")]
        [Browsable(true)]
        public bool Enable
        {
            get { return _enable; }
            // The value is stored before acting, so Start and Stop work with the new setting.
            set
            {
                // The stored value may be replaced at once. Start writes the core's result into
                // _enable, so setting true on a core that fails to start leaves Enable reading
                // false.
                _enable = value;
                if (_enable)
                {
                    // During initialization or in design mode, Start returns without effect and
                    // the value stays as assigned. EndInit then starts the core if the value is
                    // still true.
                    Start();
                }
                else
                {
                    // _enable is already false at this point. The core's Stop is called whether or
                    // not the core had been started.
                    Stop();
                }
            }
        }

        /// <summary>
        /// 初期化を開始します。
        /// </summary>
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            // 初期化中のフラグを立てる。
            _initializing = true;
        }

        /// <summary>
        /// 初期化を終了します。
        /// </summary>
        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // The flag is cleared before Start is called, because Start returns early while it is
            // set.
            _initializing = false;
            // Example: a designer calls BeginInit, sets Enable to true, which makes Start return
            // without effect, and then calls EndInit. This check sees true and starts the core,
            // and a successful start also pushes the support flags.
            if (Enable)
            {
                Start();
            }
        }

        /// <summary>
        /// CCAPIを開始します。
        /// 失敗した場合は、Enableにfalseを設定します。
        /// </summary>
        /// <returns>成功だった場合はtrueを返します。</returns>
        public bool Start()
        {
            // Only outside initialization and design mode. Otherwise nothing changes and the call
            // returns whatever Enable last held.
            if (!_initializing && !DesignMode)
            {
                // An already started core is not started again, and the support flags are not sent
                // again. The call just reports Enable.
                if (!_chocoatCore.IsStart)
                {
                    // The core's result becomes Enable, so a failed start turns Enable off without
                    // calling Stop.
                    _enable = _chocoatCore.Start();
                    if (_enable)
                    {
                        // Support flags set before the core started reach it here, once the start
                        // has succeeded.
                        SetEvents();
                    }
                }
            }
            // Reads the property, which returns _enable: true after a successful start and false
            // after a failed one.
            return Enable;
        }

        /// <summary>
        /// CCAPIを停止します。
        /// </summary>
        public void Stop()
        {
            // This leaves Enable as it is, so Enable can read true while IsStart reads false. In
            // design mode there is no core to stop.
            if (_chocoatCore != null)
            {
                _chocoatCore.Stop();
            }
        }

        /// <summary>
        /// CCAPIが開始しているかを取得します。
        /// </summary>
        [Browsable(false)]
        public bool IsStart
        {
            // This and the members below it add no logic. They read _chocoatCore without a null or
            // design-mode check and return exactly what the core returns.
            get { return _chocoatCore.IsStart; }
        }

        /// <summary>
        /// CCAPIのバージョンを取得します。
        /// </summary>
        [Browsable(false)]
        public string Version
        {
            get { return _chocoatCore.Version; }
        }

        /// <summary>
        /// CHOCOAで設定されているサーバ数を取得します。
        /// </summary>
        [Browsable(false)]
        public int SettingServerCount
        {
            get { return _chocoatCore.SettingServerCount; }
        }

        /// <summary>
        /// CHOCOAの設定ウィンドウを非表示にします。
        /// </summary>
        public void HideWindow()
        {
            _chocoatCore.HideWindow();
        }

        /// <summary>
        /// 指定した設定IDのCHOCOAコネクションウィンドウを非表示にします。
        /// </summary>
        /// <param name="serverID">設定ID</param>
        public void HideWindow(int serverID)
        {
            _chocoatCore.HideWindow(serverID);
        }

        /// <summary>
        /// CHOCOAコネクション設定ウィンドウを表示します。
        /// </summary>
        public void ShowWindow()
        {
            _chocoatCore.ShowWindow();
        }

        /// <summary>
        /// 指定した設定IDのCHOCOAコネクションウィンドウを表示します。
        /// </summary>
        /// <param name="serverID">設定ID</param>
        public void ShowWindow(int serverID)
        {
            _chocoatCore.ShowWindow(serverID);
        }

        /// <summary>
        /// 指定したserverIDのウィンドウが表示中かを取得します。
        /// </summary>
        /// <param name="serverID">設定ID</param>
        /// <returns>表示している場合はtrueを返します。</returns>
        public bool IsShowWindow(int serverID)
        {
            return _chocoatCore.IsShowWindow(serverID);
        }

        /// <summary>
        /// 指定したserverIDの設定名を取得します。
        /// </summary>
        /// <param name="serverID">設定ID</param>
        /// <returns>指定したserverIDの設定名。</returns>
        public string GetSettingServerName(int serverID)
        {
            return _chocoatCore.GetSettingServerName(serverID);
        }

        /// <summary>
        /// CHOCOA設定されているサーバ設定名を取得します。
        /// </summary>
        /// <returns>CHOCOAが保持している設定名。サーバ数の配列にして返します。</returns>
        public string[] GetSettingServerNames()
        {
            return _chocoatCore.GetSettingServerNames();
        }

        /// <summary>
        /// 指定した設定名までの文字列が含まれているサーバIDを取得します。
        /// </summary>
        /// <param name="settingName">設定名</param>
        /// <returns>指定された設定名の部分一致の文字列が最初に見つかったサーバIDを返します。見つからなかった場合は、-1を返します。</returns>
        public int FindServerID(string settingName)
        {
            return _chocoatCore.FindServerID(settingName);
        }

        /// <summary>
        /// 指定したサーバIDがIRCサーバに接続しているかを取得します。
        /// </summary>
        /// <param name="serverID">設定ID</param>
        /// <returns>指定したサーバIDがIRCサーバに接続している場合はtrue、接続していない場合はfalseを返します。</returns>
        public bool IsConnect(int serverID)
        {
            return _chocoatCore.IsConnect(serverID);
        }

        /// <summary>
        /// 指定したサーバIDが指定したスクリプトサービス名のスクリプトを持っているかを取得します。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="scriptServiceName">スクリプトサービス名</param>
        /// <returns>true:スクリプトサービス名が存在する。false:スクリプトサービス名が存在しない。</returns>
        public bool CheckScriptServiceName(int serverID, string scriptServiceName)
        {
            return _chocoatCore.CheckScriptServiceName(serverID, scriptServiceName);
        }

        /// <summary>
        /// 指定したサーバIDにスクリプトを登録します。
        /// 登録されたスクリプトの[コネクション開始時にスクリプトを実行する]オプションは無効になります。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="script">スクリプト</param>
        /// <param name="isSave">ChocoaScriptEditorWindow.xmlにスクリプトを保存するかを指定します</param>
        /// <param name="scriptServiceName">スクリプトサービス名</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool RegisterScript(int serverID, string script, bool isSave, out string scriptServiceName)
        {
            // The core assigns scriptServiceName. That name identifies the script in later calls
            // to ExecuteScript, CheckScriptServiceName and DeleteScript for the same serverID.
            return _chocoatCore.RegisterScript(serverID, script, isSave, out scriptServiceName);
        }

        /// <summary>
        /// 指定したスクリプトサービス名のスクリプトを削除します。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="scriptServiceName">スクリプトサービス名</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool DeleteScript(int serverID, string scriptServiceName)
        {
            return _chocoatCore.DeleteScript(serverID, scriptServiceName);
        }

        /// <summary>
        /// 指定したサーバIDに関数スクリプトを登録します。
        /// スクリプトをChocoaScriptEditorWindow.xmlに保存しません。
        /// スクリプトサービスをChocoaScriptEditorWindow.xmlに保存したい場合は、RegisterScriptを使用してください。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="script">スクリプト</param>
        /// <param name="scriptServiceName">スクリプトサービス名</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool RegisterScriptFunction(int serverID, string script, out string scriptServiceName)
        {
            // Takes no isSave argument. Saving behaviour is left entirely to the core's
            // RegisterScriptFunction.
            return _chocoatCore.RegisterScriptFunction(serverID, script, out scriptServiceName);
        }

        /// <summary>
        /// 指定したサーバIDに登録されている、スクリプトを実行します。
        /// 必ず実行するスクリプトは、スクリプトの形式で、関数の場合は、スクリプトにセミコロンを入れる必要はありませんが、スクリプトのブロックで記述しセミコロンを入れた場合でも、実行できます。
        /// （登録数終了時にスクリプト実行に失敗しましたとCHOCOAからメッセージが表示されます）
        /// 
        /// 通信状態に依存した処理を実行する場合は、IsConnect関数で通信状態を確認する必要があります。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="scriptServiceName">スクリプトサービス名</param>
        /// <param name="result">返り値</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool ExecuteScript(int serverID, string scriptServiceName, out string result)
        {
            // C# requires the core to assign result before returning normally, whatever the return
            // value is. Check the returned bool before relying on it.
            return _chocoatCore.ExecuteScript(serverID, scriptServiceName, out result);
        }

        /// <summary>
        /// 指定したサーバIDに、変数を設定します。設定した変数は、スクリプトで、$value_，%value_で使用できます。
        /// </summary>
        ///  <param name="serverID">サーバID</param>
        ///  <param name="type">変数タイプ</param>
        ///  <param name="value">値</param>
        ///  <returns>true:正常終了、false:異常終了。</returns>
        public bool SetVariable(int serverID, string type, string value)
        {
            // The component keeps no copy of the variable. GetVariable asks the core again with
            // the same serverID and type pair.
            return _chocoatCore.SetVariable(serverID, type, value);
        }

        /// <summary>
        /// 指定したサーバIDに設定されている、変数から値を取得します。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="type">変数タイプ</param>
        /// <returns>指定したタイプの値</returns>
        public string GetVariable(int serverID, string type)
        {
            return _chocoatCore.GetVariable(serverID, type);
        }

        /// <summary>
        /// IRCサーバに接続している設定名リストを取得します。
        /// </summary>
        /// <returns>IRCサーバに接続している設定名</returns>
        public string[] GetConnectedServerList()
        {
            return _chocoatCore.GetConnectedServerList();
        }

        /// <summary>
        /// 指定したサーバIDが通信に使用しているチャンネルを取得します。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <returns>通信に使用しているチャンネルを返します。</returns>
        public string[] GetChannelList(int serverID)
        {
            // Returns the core's array directly. Its length and contents come from the core, and
            // nothing here filters them.
            return _chocoatCore.GetChannelList(serverID);
        }

        /// <summary>
        /// 指定したサーバIDがチャンネルで通信しているチャンネルを取得します。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="channel">チャンネル</param>
        /// <returns>通信に使用しているランネルに通信しているユーザリストを返します。</returns>
        public string[] GetChannelUserList(int serverID, string channel)
        {
            return _chocoatCore.GetChannelUserList(serverID, channel);
        }

        /// <summary>
        /// 指定したサーバIDが接続しているIRCサーバにprivmsgを送信します。
        /// 通信状態に依存した処理を実行する場合は、IsConnect関数で通信状態を確認する必要があります。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="channel">送信先(チャンネルまたはニックネーム)</param>
        /// <param name="message">メッセージ</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool SendPrivateMessage(int serverID, string channel, string message)
        {
            // Sends even when the server is not connected. Any failure shows up only in the core's
            // return value.
            return _chocoatCore.SendPrivateMessage(serverID, channel, message);
        }

        /// <summary>
        /// 指定したサーバIDが接続しているIRCサーバにnoticeを送信します。
        /// 通信状態に依存した処理を実行する場合は、IsConnect関数で通信状態を確認する必要があります。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="channel">送信先(チャンネル名またはニックネーム)</param>
        /// <param name="message">メッセージ</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool SendNoticeMessage(int serverID, string channel, string message)
        {
            return _chocoatCore.SendNoticeMessage(serverID, channel, message);
        }

        /// <summary>
        /// 指定したサーバIDが接続しているIRCサーバで使用しているニックを変更します。
        /// 通信状態に依存した処理を実行する場合は、IsConnect関数で通信状態を確認する必要があります。
        /// </summary>
        /// <param name="serverID">サーバID</param>
        /// <param name="newNick">ニックネーム</param>
        /// <returns>true:正常終了、false:異常終了。</returns>
        public bool ChangeNick(int serverID, string newNick)
        {
            return _chocoatCore.ChangeNick(serverID, newNick);
        }

        #region プロパティ
        /// <summary>
        /// メッセージイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        /// <remarks>
        /// <para>メッセージイベントをサポートするかを取得、または設定します。</para>
        /// <para>イベントサポートはイベント番号をクライアントへ送信し</para>
        /// <para>クライアントからそのイベントに対する返信がされた時に</para>
        /// <para>CHOCOA側でそのイベントを受信できるようにするものです。</para>
        /// <para>通信の時に数回時間がかかります。</para>
        /// <para>送受信割合が悪ければ除外される</para>
        /// </remarks>
        [DefaultValue(false)]
        [Bindable(false)]
        [Description("メッセージイベントをサポートするかを取得、または設定します。")]
        [Category("Behavior")]
        public bool SupportMessageEvent
        {
            get { return _supportMessageEvent; }
            set
            {
                // The value is stored first, then SetEvents sends all six flags to the core, not
                // only this one. During initialization the value is only stored and is sent when a
                // later Start succeeds. In design mode it is never sent.
                _supportMessageEvent = value;
                // Outside initialization, SetEvents runs whether or not the core has started. A
                // flag set before Start is therefore sent at once, and sent again after a
                // successful Start.
                SetEvents();
            }
        }

        /// <summary>
        /// CTCPイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        /// <remarks>
        /// <para>CTCPイベントをサポートするかを取得、または設定します。</para>
        /// <para>イベントサポートはイベント番号をクライアントへ送信し</para>
        /// <para>クライアントからそのイベントに対する返信がされた時に</para>
        /// <para>CHOCOA側でそのイベントを受信できるようにするものです。</para>
        /// <para>通信の時に数回時間がかかります。</para>
        /// <para>送受信割合が悪ければ除外される</para>
        /// </remarks>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Bindable(false)]
        [Description("CTCPイベントをサポートするかを取得、または設定します。")]
        public bool SupportCTCPMessageEvent
        {
            get { return _supportCTCPMessageEvent; }
            set
            {
                _supportCTCPMessageEvent = value;
                // Same order as SupportMessageEvent: store the field, then resend every flag.
                SetEvents();
            }
        }

        /// <summary>
        /// IRCイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        [DefaultValue(false)]
        [Bindable(false)]
        [Category("Behavior")]
        [Description("IRCイベントをサポートするかを取得、または設定します。")]
        public bool SupportIRCEvent
        {
            get { return _supportIRCEvent; }
            set
            {
                _supportIRCEvent = value;
                // Setting the same value again still resends all six flags to the core.
                SetEvents();
            }
        }

        /// <summary>
        /// Scriptイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        [DefaultValue(false)]
        [Bindable(false)]
        [Category("Behavior")]
        [Description("Scriptイベントをサポートするかを取得、または設定します。")]
        public bool SupportScriptEvent
        {
            get { return _supportScriptEvent; }
            set
            {
                _supportScriptEvent = value;
                // The getter returns the field, so a change the core reports back through
                // AddChocoaPropertiesEvents shows up here without passing through this setter.
                SetEvents();
            }
        }

        /// <summary>
        /// Numericメッセージイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        [DefaultValue(false)]
        [Bindable(false)]
        [Category("Behavior")]
        [Description("Numericメッセージイベントをサポートするかを取得、または設定します。")]
        public bool SupportNumericMessageEvent
        {
            get { return _supportNumericMessageEvent; }
            set
            {
                _supportNumericMessageEvent = value;
                // Same store-then-resend order as the other support properties.
                SetEvents();
            }
        }

        /// <summary>
        /// Chocaイベントをサポートするかを取得、または設定します。
        /// イベントサポートはイベント番号をクライアントへ送信し、クライアントからそのイベントに対する返信がされた時にCHOCOA側でそのイベントを受信できるようにするものです。
        /// サポート通知をする時には、イベントを受信できなくなったクライアントを（1分間または10回通信の時に）除外するため数回通信する時間がかかります。
        /// </summary>
        [DefaultValue(false)]
        [Bindable(false)]
        [Category("Behavior")]
        [Description("CHOCOAイベントをサポートするかを取得、または設定します。")]
        public bool SupportChocoaEvent
        {
            get { return _supportChocoaEvent; }
            set
            {
                _supportChocoaEvent = value;
                // Last of the six flags. Each setter ends by calling SetEvents in the same way.
                SetEvents();
            }
        }

        /// <summary>
        /// サポートイベントに対する設定をCHOCOAに通知します。
        /// </summary>
        private void SetEvents()
        {
            // Uses the same guard as Start. While initializing or in design mode nothing is sent,
            // which in design mode also keeps the null core from being touched.
            if (!_initializing && !DesignMode)
            {
                // All six flags are assigned on every call, in this fixed order, so a change to
                // one flag resends the other five too.
                _chocoatCore.SupportMessageEvent = _supportMessageEvent;
                // Reads go through the property getters here and through the fields on the other
                // lines. The values are the same, since those getters return the fields.
                _chocoatCore.SupportCTCPMessageEvent = SupportCTCPMessageEvent;
                _chocoatCore.SupportIRCEvent = SupportIRCEvent;
                _chocoatCore.SupportScriptEvent = _supportScriptEvent;
                _chocoatCore.SupportNumericMessageEvent = _supportNumericMessageEvent;
                // If the core answers an assignment with a change notice, the handlers from
                // AddChocoaPropertiesEvents only write fields, so no further SetEvents call
                // follows.
                _chocoatCore.SupportChocoaEvent = _supportChocoaEvent;
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// CHOCOAがメッセージを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがメッセージを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event MessageEventHandler MessageEvent;

        /// <summary>
        /// MessageEventを実行する時に呼び出します。
        /// </summary>
        private void OnMessageEvent(MessageEventArgs e)
        {
            // Raises MessageEvent with this component as sender. With no subscriber, the event
            // from the core is simply dropped.
            if (MessageEvent != null) MessageEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがスクリプトイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがスクリプトイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event ScriptEventHandler ScriptEvent;

        /// <summary>
        /// ScriptEventを実行する時に呼び出します。
        /// </summary>
        private void OnScriptEvent(ScriptEventArgs e)
        {
            // Same pattern: the core's argument object goes to subscribers, and nothing happens
            // when there are none.
            if (ScriptEvent != null) ScriptEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがNickイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがNickイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCNickEventHandler IRCNickEvent;

        /// <summary>
        /// IRCNickEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCNickEvent(IRCNickEventArgs e)
        {
            // Handlers run synchronously, on whatever thread the core raises its event on, because
            // this method invokes the delegate directly.
            if (IRCNickEvent != null) IRCNickEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがJoinイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがJoinイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCJoinEventHandler IRCJoinEvent;

        /// <summary>
        /// IRCJoinEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCJoinEvent(IRCJoinEventArgs e)
        {
            // Subscribers receive the core's argument object itself, so every handler sees the
            // same instance.
            if (IRCJoinEvent != null) IRCJoinEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがTopicイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがTopicイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCTopicEventHandler IRCTopicEvent;

        /// <summary>
        /// IRCTopicEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCTopicEvent(IRCTopicEventArgs e)
        {
            if (IRCTopicEvent != null) IRCTopicEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがNamesイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがNamesイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCNamesEventHandler IRCNamesEvent;

        /// <summary>
        /// IRCNamesEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCNamesEvent(IRCNamesEventArgs e)
        {
            if (IRCNamesEvent != null) IRCNamesEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがPartイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがPartイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCPartEventHandler IRCPartEvent;

        /// <summary>
        /// IRCPartEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCPartEvent(IRCPartEventArgs e)
        {
            // An exception thrown by a subscriber is not caught here. It propagates out of this
            // method into the core's own raise call.
            if (IRCPartEvent != null) IRCPartEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがQuitイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがQuitイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCQuitEventHandler IRCQuitEvent;

        /// <summary>
        /// IRCQuitEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCQuitEvent(IRCQuitEventArgs e)
        {
            if (IRCQuitEvent != null) IRCQuitEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがModeイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがModeイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCModeEventHandler IRCModeEvent;

        /// <summary>
        /// IRCModeEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCModeEvent(IRCModeEventArgs e)
        {
            // With several subscribers, each one runs in the order it subscribed, as with any
            // multicast delegate.
            if (IRCModeEvent != null) IRCModeEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがKickイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがKickイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCKickEventHandler IRCKickEvent;

        /// <summary>
        /// IRCKickEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCKickEvent(IRCKickEventArgs e)
        {
            if (IRCKickEvent != null) IRCKickEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがInviteイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがInviteイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCInviteEventHandler IRCInviteEvent;

        /// <summary>
        /// IRCInviteEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCInviteEvent(IRCInviteEventArgs e)
        {
            // Raised no matter what IsStart or Enable currently read. Whether the event arrives
            // depends only on the core raising it.
            if (IRCInviteEvent != null) IRCInviteEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがActionイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがActionイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCActionEventHandler IRCActionEvent;

        /// <summary>
        /// IRCActionEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCActionEvent(IRCActionEventArgs e)
        {
            if (IRCActionEvent != null) IRCActionEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがIsonイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがIsonイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCIsonEventHandler IRCIsonEvent;

        /// <summary>
        /// IRCIsonEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCIsonEvent(IRCIsonEventArgs e)
        {
            if (IRCIsonEvent != null) IRCIsonEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがWhoisイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがWhoisイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCWhoisEventHandler IRCWhoisEvent;

        /// <summary>
        /// IRCWhoisEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCWhoisEvent(IRCWhoisEventArgs e)
        {
            // Arguments are passed on unchanged, so any parsing of the Whois text has already
            // happened before this call.
            if (IRCWhoisEvent != null) IRCWhoisEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがWhoイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがWhoイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event IRCWhoEventHandler IRCWhoEvent;

        /// <summary>
        /// IRCWhoEventを実行する時に呼び出します。
        /// </summary>
        private void OnIRCWhoEvent(IRCWhoEventArgs e)
        {
            // Like the other On methods, this runs only when the core raises the event it was
            // wired to in AddChocoaEvents.
            if (IRCWhoEvent != null) IRCWhoEvent(this, e);
        }

        /// <summary>
        /// CHOCOAがニュメリックイベントを受信した時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAがニュメリックイベントを受信した時に呼び出されます。")]
        [Browsable(true)]
        public event NumericMessageEventHandler NumericMessageEvent;

        /// <summary>
        /// NumericMessageEventを実行する時に呼び出します。
        /// </summary>
        private void OnNumericMessageEvent(NumericMessageEventArgs e)
        {
            // Numeric messages are forwarded through their own event, separate from MessageEvent.
            if (NumericMessageEvent != null) NumericMessageEvent(this, e);
        }

        /// <summary>
        /// CHOCOAのウィンドウ状態が変更された時に呼び出されます。
        /// </summary>
        [Category("Behavior")]
        [Description("CHOCOAのウィンドウ状態が変更された時に呼び出されます。")]
        [Browsable(true)]
        public event ChocoaWindowEventHandler ChocoaWindowEvent;

        /// <summary>
        /// ChocoaWindowEventを実行する時に呼び出します。
        /// </summary>
        private void OnChocoaWindowEvent(ChocoaWindowEventArgs e)
        {
            // Window state notices go out like the IRC events, with this component as sender.
            if (ChocoaWindowEvent != null) ChocoaWindowEvent(this, e);
        }

        #endregion
        #region IChocoat メンバ

        /// <summary>
        /// Implements IChocoat by returning the core's nick for serverID unchanged.
        /// </summary>
        public string GetNick(int serverID)
        {
            return _chocoatCore.GetNick(serverID);
        }

        #endregion
    }

    /// <summary>
    /// サポートプロパティが変更されたイベントに関する情報を提供します。
    /// </summary>
    class SupportPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Declared with no access modifier, so the type is internal to the assembly. Value can be
        /// written only here, through the private setter, which makes the object immutable after
        /// construction.
        /// </summary>
        public SupportPropertyChangedEventArgs(bool value)
        {
            this.Value = value;
        }

        public bool Value { get; private set; }
    }
}
