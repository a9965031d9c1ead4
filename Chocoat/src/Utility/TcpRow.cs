/*
 * Wraps one TCP connection entry given as raw integers and exposes it through the .NET networking
 * types. The constructor stores the five values unchanged, and each getter converts them on
 * request: addresses are built from the int's bytes, ports are byte-swapped out of network order,
 * and the numeric state is mapped onto TcpState. Nothing is cached, so each read builds a new
 * IPAddress.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;

namespace Chocoat.Utility
{
	public class TcpRow
	{
		#region 定数

		/// <summary>
		/// Numeric state codes 1 through 12, which the State getter matches against _state.
		/// </summary>
		public const short MIB_TCP_STATE_CLOSED=1;
		public const short MIB_TCP_STATE_LISTEN=2;
		public const short MIB_TCP_STATE_SYN_SENT=3;
		public const short MIB_TCP_STATE_SYN_RCVD=4;
		public const short MIB_TCP_STATE_ESTAB=5;
		public const short MIB_TCP_STATE_FIN_WAIT1=6;
		public const short MIB_TCP_STATE_FIN_WAIT2=7;
		public const short MIB_TCP_STATE_CLOSE_WAIT=8;
		public const short MIB_TCP_STATE_CLOSING=9;
		public const short MIB_TCP_STATE_LAST_ACK=10;
		public const short MIB_TCP_STATE_TIME_WAIT=11;
		public const short MIB_TCP_STATE_DELETE_TCB=12;

		#endregion

		private int _localAddr;
		private int _localPort;
		private int _remoteAddr;
		private int _remotePort;
		private int _state;

		internal TcpRow(int localAddr,int localPort,int remoteAddr,int remotePort,int state)
		{
			_localAddr=localAddr;
			_localPort=localPort;
			_remoteAddr=remoteAddr;
			_remotePort=remotePort;
			_state=state;
		}// new

		public IPAddress LocalAddress
		{
			// GetBytes yields the int's bytes in host memory order, and IPAddress takes them as
			// octets in sequence, so an int whose in-memory bytes are already in network order
			// gives the correct IPv4 address.
			get{return new IPAddress(BitConverter.GetBytes(_localAddr));}
		}

		public int LocalPort
		{
			get{return GetPortNumber(_localPort);}
		}

		public IPAddress RemoteAddress
		{
			get{return new IPAddress(BitConverter.GetBytes(_remoteAddr));}
		}

		public int RemotePort
		{
			get
			{
				if (_remotePort==0){
					return 0;
				}
				return GetPortNumber(_remotePort);
			}
		}

		public TcpState State
		{
			get
			{
				// Any code outside 1 to 12, including 0, maps to TcpState.Unknown instead of
				// throwing.
				switch (_state){
					case MIB_TCP_STATE_CLOSED:
						return TcpState.Closed;
					case MIB_TCP_STATE_LISTEN:
						return TcpState.Listen;
					case MIB_TCP_STATE_SYN_SENT:
						return TcpState.SynSent;
					case MIB_TCP_STATE_SYN_RCVD:
						return TcpState.SynReceived;
					case MIB_TCP_STATE_ESTAB:
						return TcpState.Established;
					case MIB_TCP_STATE_FIN_WAIT1:
						return TcpState.FinWait1;
					case MIB_TCP_STATE_FIN_WAIT2:
						return TcpState.FinWait2;
					case MIB_TCP_STATE_CLOSE_WAIT:
						return TcpState.CloseWait;
					case MIB_TCP_STATE_CLOSING:
						return TcpState.Closing;
					case MIB_TCP_STATE_LAST_ACK:
						return TcpState.LastAck;
					case MIB_TCP_STATE_TIME_WAIT:
						return TcpState.TimeWait;
					case MIB_TCP_STATE_DELETE_TCB:
						return TcpState.DeleteTcb;
					default:
						return TcpState.Unknown;
				}
			}
		}

		// ネットワークバイトオーダーのポート番号を変換
		private static int GetPortNumber(int port)
		{
			// For values 0 to 65535 this swaps the two low bytes: 20480 (0x5000) gives 20480/256 =
			// 80 plus 0*256, which is port 80.
			return port/256+port%256*256;
		}

		// 文字列表現
		public override string ToString()
		{
			return string.Format(
				CultureInfo.InvariantCulture,
				"{0}:{1} - {2}:{3} {4}",
				LocalAddress,
				LocalPort,
				RemoteAddress,
				RemotePort,
				State);
		}
	}
}
