/*
 * Declares the interface for driving a Chocoa instance and its event types. IChocoat covers
 * starting and stopping, showing windows per server, looking up configured servers, managing and
 * running scripts, reading and writing variables, querying channel state, sending messages and
 * raising events. IChocoaEvents is a COM dispatch interface whose callbacks carry flat strings and
 * numbers. Most event argument classes take a setting server name plus one space-separated text
 * and split it into read-only typed fields in their constructor; ChocoaWindowEventArgs instead
 * takes window corner coordinates as integers.
 */
using System;
using System.Globalization;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Chocoat
{
	#region 定数

	/// <summary>
	/// メッセージタイプを表す列挙型です。
	/// </summary>
	public enum MessageType:int
	{
		/// <summary>
		/// 通常のメッセージを表します。
		/// </summary>
		PrivMessage=0,
		/// <summary>
		/// Noticeメッセージを表します。
		/// </summary>
		NoticeMessage=1,
		/// <summary>
		/// CTCPメッセージを表します。
		/// </summary>
		CTCPMessage=2,
		/// <summary>
		/// CTCPReplyメッセージを表します。
		/// </summary>
		CTCPReplyMessage=3

	}

	#endregion

	#region Chocoatインターフェイス
	/// <summary>
	/// Every per-server member takes the same integer serverID; FindServerID maps a setting name to
	/// that ID and GetSettingServerName maps it back.
	/// </summary>
	public interface	IChocoat
	{
		#region 動作メソッド
		bool	Start();		
		void Stop();
		#endregion
		
		#region プロパティ
		bool	IsStart{get;}		
		string 	Version {get;}		
		int SettingServerCount{get;}		
		#endregion

		#region 表示のメソッド
	  void	HideWindow();	
		void	HideWindow(int serverID);		
		void	ShowWindow();		
		void	ShowWindow(int serverID);		
		bool	IsShowWindow(int serverID);		
		#endregion

		#region IRCサーバーに関わるメソッド		
		string	GetSettingServerName(int serverID);		
		string[]	GetSettingServerNames();		
		int	FindServerID(string settingName);		
		bool IsConnect(int serverID);		
		string	GetNick(int serverID);		

		#endregion

		#region スクリプトに関わるメソッド		
		bool CheckScriptServiceName(int serverID,string scriptServiceName);		
		/// <summary>
		/// The service name comes back through the out parameter, and it is the value that
		/// CheckScriptServiceName, DeleteScript and ExecuteScript expect for the same serverID.
		/// </summary>
		bool RegisterScript(int serverID,string script,bool isSave,out string scriptServiceName);
		bool DeleteScript(int serverID,string scriptServiceName);
		bool RegisterScriptFunction(int serverID, string script, out string scriptServiceName);
		bool ExecuteScript(int serverID,string scriptServiceName,out string result);		
		#endregion

		#region ChocoaService変数の操作
		bool SetVariable(int serverID,string type,string value);		
		string GetVariable(int serverID,string type);		
		#endregion

		#region IRCサーバの状態情報
		string[] GetConnectedServerList();		
		string[] GetChannelList(int serverID);		
		string[] GetChannelUserList(int serverID,string channel);		
		#endregion
		
		#region Scriptからの操作
		bool SendPrivateMessage(int serverID,string channel,string message);
		bool SendNoticeMessage(int serverID,string channel,string message);	
		bool ChangeNick(int serverID,string newNick);
		#endregion

		#region イベントサポートスイッチ
		/// <summary>
		/// These switches are write-only, so callers cannot read back the current setting; each of
		/// the six shares its name with one IChocoaEvents callback.
		/// </summary>
		bool SupportMessageEvent{set;}		
		bool SupportCTCPMessageEvent{set;}
		bool SupportIRCEvent{set;}		
		bool SupportScriptEvent{set;}
		bool SupportNumericMessageEvent{set;}
		bool SupportChocoaEvent{set;}
		#endregion
		
		#region メッセージイベント
		event MessageEventHandler MessageEvent;
		event ScriptEventHandler ScriptEvent;
		#endregion

		#region IRCイベント
		event IRCNickEventHandler IRCNickEvent;
		event IRCJoinEventHandler IRCJoinEvent;
		event IRCTopicEventHandler IRCTopicEvent;
		event IRCNamesEventHandler IRCNamesEvent;
		event IRCPartEventHandler IRCPartEvent;
		event IRCQuitEventHandler IRCQuitEvent;
		event IRCModeEventHandler IRCModeEvent;
		event IRCKickEventHandler IRCKickEvent;
		event IRCInviteEventHandler IRCInviteEvent;
		event IRCActionEventHandler IRCActionEvent;
		event IRCIsonEventHandler IRCIsonEvent;
		event IRCWhoisEventHandler IRCWhoisEvent;
		event IRCWhoEventHandler IRCWhoEvent;
		#endregion

		#region Numericメッセージイベント
		event NumericMessageEventHandler NumericMessageEvent;
		#endregion
		
		#region Chocoa操作に関わるイベント
		event ChocoaWindowEventHandler ChocoaWindowEvent;
		#endregion
	}	

	#endregion

	#region デリゲート宣言

	public delegate void IRCActionEventHandler(object sender,IRCActionEventArgs e);
	public delegate void IRCInviteEventHandler(object sender,IRCInviteEventArgs e);
	public delegate void IRCIsonEventHandler(object sender,IRCIsonEventArgs e);
	public delegate void IRCJoinEventHandler(object sender,IRCJoinEventArgs e);
	public delegate void IRCKickEventHandler(object sender,IRCKickEventArgs e);
	public delegate void IRCModeEventHandler(object sender,IRCModeEventArgs e);
	public delegate void IRCNamesEventHandler(object sender,IRCNamesEventArgs e);
	public delegate void IRCNickEventHandler(object sender,IRCNickEventArgs e);
	public delegate void IRCPartEventHandler(object sender,IRCPartEventArgs e);
	public delegate void IRCQuitEventHandler(object sender,IRCQuitEventArgs e);
	public delegate void IRCTopicEventHandler(object sender,IRCTopicEventArgs e);
	public delegate void IRCWhoEventHandler(object sender,IRCWhoEventArgs e);
	public delegate void ScriptEventHandler(object sender,ScriptEventArgs e);
	public delegate void NumericMessageEventHandler(object sender,NumericMessageEventArgs e);	
	public delegate void ChocoaWindowEventHandler(object sender,ChocoaWindowEventArgs e);

	#endregion

	#region IDL定義

	/// <summary>
	/// Because the interface is IDispatch-based, calls are matched by DispId rather than by method
	/// order, so the GUID and each DispId must stay exactly as declared.
	/// </summary>
	[
		ComImport,
		Guid("432ED2D0-2057-11D2-903A-00000E7C45FA"),
		InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
		TypeLibType(TypeLibTypeFlags.FDispatchable)
	]
	interface IChocoaEvents
	{

		/// <summary>
		/// MessageType is a 16-bit integer here, while IRCEvent takes a 32-bit int; the declared
		/// widths must match the dispatch signature.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(1)]
		void MessageEvent(
			[MarshalAs(UnmanagedType.BStr)]string SettingNM,
			[MarshalAs(UnmanagedType.BStr)]string Channel,
			[MarshalAs(UnmanagedType.BStr)]string Nick,
			[MarshalAs(UnmanagedType.BStr)]string Address,
			Int16 MessageType,
			[MarshalAs(UnmanagedType.BStr)]string Message
		);

		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(2)]
		void CTCPMessageEvent(
			[MarshalAs(UnmanagedType.BStr)]string SettingNM,
			[MarshalAs(UnmanagedType.BStr)]string Channel,
			[MarshalAs(UnmanagedType.BStr)]string Nick,
			[MarshalAs(UnmanagedType.BStr)]string Address,
			Int16 MessageType,
			[MarshalAs(UnmanagedType.BStr)]string Message
		);

		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(3)]
		void  IRCEvent (
			[MarshalAs(UnmanagedType.BStr)]string SettingNM,
			int MessageType,
			[MarshalAs(UnmanagedType.BStr)]string ReValue
		);	


		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(4)]
		void ScriptEvent (
			[MarshalAs(UnmanagedType.BStr)]string SettingNM,
			Int16 EventType,
			[MarshalAs(UnmanagedType.BStr)]string ServiceNM,
			[MarshalAs(UnmanagedType.BStr)]string FuncNM,
			[MarshalAs(UnmanagedType.BStr)]string ReValue
		);

		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(5)]
		void NumericMessageEvent (
			[MarshalAs(UnmanagedType.BStr)]string SettingNM,
			int Numeric,
			[MarshalAs(UnmanagedType.BStr)]string Message
		);

		/// <summary>
		/// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so vaData can
		/// carry any VARIANT-compatible value.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.InternalCall), DispId(6)]
		void ChocoaEvent(
			[MarshalAs(UnmanagedType.BStr)]string SettingNM, 
			[MarshalAs(UnmanagedType.BStr)]string tp, 
			[MarshalAs(UnmanagedType.Struct)]Object vaData);

	}


	#endregion

	#region IRCメッセージ引数

	/// <summary>
	/// Every property has a private setter and is assigned only in the constructor, so an instance
	/// never changes after parsing.
	/// </summary>
	[Serializable]
	public sealed class IRCModeEventArgs:IRCEventArgs
	{
		private string nick;
		private string hostName;
		private string channel;
		private string mode;

		/// <summary>
		/// Splits on single spaces and expects nick, host, channel and mode as the first four
		/// tokens. "a h #c +o b" gives Mode "+o b": the mode takes the rest of the text, with its
		/// parameters. Fewer tokens throw IndexOutOfRangeException, and a null reValue throws.
		/// Repeated spaces produce empty tokens that shift the fields.
		/// </summary>
		internal IRCModeEventArgs(string settingServerName,string reValue):base(settingServerName)
		{
			string[] splitText=reValue.Split(new char[]{' '},4);
					
			this.Nick=splitText[0];
			this.HostName=splitText[1];
			this.Channel=splitText[2];
			this.Mode=splitText[3];
	
		}// new

		public string Nick
		{
			get{return nick;}
			private set{nick=value;}
		}

		public string HostName
		{
			get{return hostName;}
			private set{hostName=value;}
		}

		public string Channel
		{
			get{return channel;}
			private set{channel=value;}
		}

		public string Mode
		{
			get{return mode;}
			private set{mode=value;}
		}		

		// 文字列表現
		public override string ToString()
		{
			// InstalledUICulture is used only for the format call; all fields are already strings
			// and are inserted as they are.
			return string.Format(
				CultureInfo.InstalledUICulture,
				"SettingServerName:{0}, " +
				"Nick:{1}, " +
				"HostName:{2}, " +
				"Channel:{3}, "+
				"Mode:{4}",
				SettingServerName,
				Nick,
				HostName,
				Channel,
				Mode);
		}

	}		

	/// <summary>
	/// Like the mode arguments, its fields are fixed after construction.
	/// </summary>
	[Serializable]
	public sealed class IRCInviteEventArgs:IRCEventArgs
	{
		private string nick;
		private string hostName;
		private string channel;
	
		internal IRCInviteEventArgs(string settingServerName,string reValue):base(settingServerName)
		{
			// Split has no limit, so tokens after the third are ignored: "n h #c x" gives Nick
			// "n", HostName "h" and Channel "#c". Fewer than three tokens throw
			// IndexOutOfRangeException, and a null reValue throws.
			string[] splitText=reValue.Split(' ');
		
			Nick=splitText[0];
			HostName=splitText[1];
			Channel=splitText[2];

		}// new

		public string Nick
		{
			get{return nick;}
			private set{nick=value;}
		}

		public string HostName
		{
			get{return hostName;}
			private set{hostName=value;}
		}
		
		public string Channel
		{
			get{return channel;}
			private set{channel=value;}
		}

		// 文字列表現
		public override string ToString()
		{
			return string.Format(
				CultureInfo.InstalledUICulture,
				"SettingServerName:{0}, " +
				"Nick:{1}, " +
				"HostName:{2}, " +
				"Channel:{3}",
				SettingServerName,
				Nick,
				HostName,
				Channel);
		}
	}

	/// <summary>
	/// Derives from EventArgs rather than IRCEventArgs, so it stores its own setting server name.
	/// </summary>
	[Serializable]
	public sealed class ChocoaWindowEventArgs:EventArgs
	{		
		private string settingServerName;
		private int windowState;
		private Point location;
		private Size size;

		/// <summary>
		/// The four integers are two corners rather than a position and a size; the constructor
		/// converts them.
		/// </summary>
		internal ChocoaWindowEventArgs(string settingServerName,int windowState,int xTopLeft,int yTopLeft,int xBottomRight,int yBottomRight)
		{
			SettingServerName=settingServerName;
			WindowState=windowState;
			Location=new Point(xTopLeft,yTopLeft);
			// Width and height are the corner differences: (10,20) and (110,220) give Location
			// (10,20) and Size (100,200). Nothing is clamped, so reversed corners yield a negative
			// width or height.
			Size=new Size(xBottomRight-xTopLeft,yBottomRight-yTopLeft);			
		}// new

		public string SettingServerName
		{
			get{return settingServerName;}
			private set{settingServerName=value;}
		}

		public int WindowState
		{
			get{return windowState;}
			private set{windowState=value;}
		}
		
		/// <summary>
		/// Point and Size are structs, so callers receive copies and cannot change the stored
		/// values through these getters.
		/// </summary>
		public Point Location
		{
			get{return this.location;}
			private set{this.location=value;}
		}
		
		public Size Size
		{
			get{return this.size;}
			private set{this.size=value;}
		}

		// 文字列表現
		public override string ToString()
		{
			return string.Format(
				CultureInfo.InstalledUICulture,
				"SettingServerName:{0}, " +
				"WindowState:{1}, " +
				"Location:{2}, " +
				"Size:{3}",
				SettingServerName,
				WindowState,
				Location,
				Size);
		}


	}

	[Serializable]
	public sealed class IRCNamesEventArgs:IRCEventArgs
	{
		private string channel;
		private string[] userList;

		internal IRCNamesEventArgs(string settingServerName,string reValue):base(settingServerName)
		{
			// The first token is the channel, and every remaining token becomes a user. "#c a b"
			// gives Channel "#c" and UserList {"a","b"}. "#c" alone gives an empty list, as does
			// an empty string, which yields Channel "". A trailing space adds an empty user entry.
			string[] splitText=reValue.Split(' ');

			Channel=splitText[0];
			// Length-1 is never negative, because Split always returns at least one element for a
			// non-null string.
			UserList=new string[splitText.Length-1];
			Array.Copy(splitText,1,UserList,0,UserList.Length);

		}// new

		public string Channel
		{
			get{return channel;}
			private set{channel=value;}
		}

		public string[] UserList
		{
			// The stored array itself is returned, so a caller that changes an element changes it
			// for every other holder of this instance.
			get{return userList;}
			private set{userList=value;}
		}

		// 文字列表現
		public override string ToString()
		{
			// Only the number of users is printed, inside the brackets, not their names.
			return string.Format(
				CultureInfo.InstalledUICulture,
				"SettingServerName:{0}, " +
				"Channel:{1}, " +
				"UserList:[{2}]",
				SettingServerName,
				Channel,
				UserList.Length);
		}

	}

	#endregion		
}
