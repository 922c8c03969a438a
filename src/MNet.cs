/*
 * Frames and moves a length-prefixed TCP message stream for a single static connection. Outgoing
 * data is packed by the static Pack helpers into one shared send buffer and flushed by Send.
 * Incoming data is read by Tick through Recv into one of two swapped buffers. Recv splits it into
 * frames of a 2-byte length, a 2-byte message ID and a payload, and hands each frame to the
 * message object registered for its ID. That object reads its fields through the static UnPack
 * helpers, which share the read cursor ms_Pi with Recv. Any failure clears ms_IsConnect, and the
 * next Tick then closes the socket.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
public class MNet
{
	/// <summary>
	/// Single instance, created the first time Get is called.
	/// </summary>
	public static MNet ms_Ptr;
	/// <summary>
	/// Starts true; cleared by a failed poll, receive, send or frame, or by the 5-second send
	/// timer, and Tick reacts by disconnecting.
	/// </summary>
	public static bool ms_IsConnect = true;
	public Socket m_Soc;
	public IPAddress[] m_Address;
	public int m_Port;
	/// <summary>
	/// Capacity of each receive buffer; Receive asks only for the space left after any kept partial
	/// frame.
	/// </summary>
	private int m_MaxRecvCnt=0x10000;
	/// <summary>
	/// Bytes of an incomplete frame kept at the start of the active receive buffer, to be completed
	/// by the next Receive.
	/// </summary>
	private int m_LeaveCnt=0;
	/// <summary>
	/// Read cursor into ms_RecvBytesC, used by the UnPack helpers; after a Recv pass it marks where
	/// the kept partial frame starts.
	/// </summary>
	public static int ms_Pi = 0;
	/// <summary>
	/// Write cursor into ms_SendBytes, which is also the number of bytes Send will write.
	/// </summary>
	public static int ms_SendPi = 0;
	public static int ms_SwapIndex = 0;
	/// <summary>
	/// Two receive buffers used in turn; ms_RecvBytesC points to the active one.
	/// </summary>
	public static byte[][] ms_RecvBytesB;
	public static byte[] ms_RecvBytesC ;
	public static byte[] ms_SendBytes;
	private bool isConnected;
	private string m_IPS = "";

	//发送状态，当超过5秒还没有停止发送时，认定为断网状态。
	public bool isSendState;
	public float sendTime;
	/// <summary>
	/// Reallocates the static buffers, so only the instance created by Get should ever be
	/// constructed.
	/// </summary>
	public MNet()
	{
		ms_RecvBytesB = new byte[2][];
		ms_RecvBytesB[0] = new byte[0x10000];
		ms_RecvBytesB[1] = new byte[0x10000];
		ms_RecvBytesC = ms_RecvBytesB[0];
		ms_SendBytes = new byte[0x10000];
	}
	public static MNet Get()
	{
		if (ms_Ptr == null)
		{
			ms_Ptr = new MNet();
		}
		return ms_Ptr;
	}
	public bool Connect(string Ips, int Port)
	{
		// Closes any earlier socket first, so a second Connect replaces the current connection
		// rather than adding one.
		DisConnect();
		m_IPS = Ips;
		m_Port = Port;

		try
		{
			m_Address = Dns.GetHostAddresses(m_IPS);

			// Only the first address the host name resolves to is tried.
			IPEndPoint tRemoteEP = new IPEndPoint(m_Address[0], m_Port);
			m_Soc = new Socket(tRemoteEP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			m_Soc.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			IAsyncResult asynConnect = m_Soc.BeginConnect(tRemoteEP, connectCallback, m_Soc);

			// Blocks the caller for up to 5000 ms.
			bool _connectSucc = asynConnect.AsyncWaitHandle.WaitOne(5 * 1000, true); //连接超时。
			if (!_connectSucc)
			{
				Debug.LogError("连接超时");
				DisConnect();
				return false;
			}
			// A refused or failed connection is raised here as a SocketException and handled by
			// the catch below.
			m_Soc.EndConnect(asynConnect);
		}
		catch (SocketException e)
		{
			DisConnect();
			Debug.Log("DisConnect 1");
			Debug.LogError("send message error: " + e);
			return false;
		}
		isConnected = true;
		return true;
	}

	private void connectCallback(System.IAsyncResult asyncConnect)
	{
	}

	public void DisConnect()
	{
		isConnected = false;
		if (m_Soc == null)
			return;
		m_Soc.Close();
		m_Soc = null;
	}

	/// <summary>
	/// Polls and dispatches incoming data, advances the send timer and tears down the connection
	/// once ms_IsConnect is false.
	/// </summary>
	public void Tick()
	{
		if (m_Soc == null && !isConnected)
		{
			ms_IsConnect = false;
			return;
		}
		try
		{
			// A zero timeout makes the poll non-blocking; a closed peer also reports readable, and
			// Recv then sees 0 bytes.
			if (m_Soc.Poll(0, SelectMode.SelectRead))
			{
				ms_IsConnect = true;
				Recv();
			}
		}
		catch (SocketException e)
		{
			ms_IsConnect = false;
			Debug.LogError("socket Poll error :" + e.Message);
		}

		if (isSendState)
		{
			// Counts seconds while isSendState is set; more than 5.0 marks the connection as lost.
			sendTime += Time.deltaTime;
			if (sendTime > 5.0f)
			{
				isSendState = false;
				ms_IsConnect = false;
			}
		}

		if (!ms_IsConnect)
		{
			DisConnect();

			// Runs on every Tick while disconnected, because ms_IsConnect stays false until a
			// poll, send or receive sets it again.
			NetManager.GetInstance().ShowNetOffTip(2, 110);
		}
	}
	public void SwapBuffer()
	{
		// Moves the partial frame at ms_Pi to the start of the other buffer and makes that buffer
		// active, so the next Receive appends right after it. Example: 4 leftover bytes at offset
		// 6 of buffer 0 are copied to offset 0 of buffer 1.
		if (m_LeaveCnt > 0)
		{
			if (++ms_SwapIndex > 1)
			{
				ms_SwapIndex = 0;
			}
			System.Array.Copy(ms_RecvBytesC, ms_Pi, ms_RecvBytesB[ms_SwapIndex], 0, m_LeaveCnt);
			ms_RecvBytesC = ms_RecvBytesB[ms_SwapIndex];
		}
	}
	public void Send()
	{
		try
		{
			// Nothing packed or no socket counts as a lost connection; the error is logged only
			// when the flag changes.
			if (ms_SendPi == 0 || m_Soc == null)
			{
				if (ms_IsConnect)
				{
					ms_IsConnect = false;
					Debug.LogError("ms_SendPi == 0 || m_Soc == null");
				}
				return;
			}

			m_Soc.Send(ms_SendBytes, ms_SendPi, SocketFlags.None);
			// Resets the cursor so the next BeginPack starts a new frame at offset 0.
			ms_SendBytes[0] = 0;
			ms_SendPi = 0;
			ms_IsConnect = true;
		}
		catch (System.Exception e)
		{
			Debug.LogError("socket send error :" + e.Message);
			ms_IsConnect = false;
		}
	}
	public void Recv()
	{
		// New bytes are written after the kept partial frame, so DataCnt below covers both.
		int RecvCnt = m_Soc.Receive(ms_RecvBytesC, m_LeaveCnt, m_MaxRecvCnt - m_LeaveCnt, SocketFlags.None);

		if (RecvCnt < 1)
		{
			ms_IsConnect = false;
			return;
		}
		int DataCnt = m_LeaveCnt + RecvCnt;
		m_LeaveCnt = 0;
		int i = 0;
		ms_Pi = i = 0;
		// Example: DataCnt 10 and a first length of 6 dispatch one frame and leave i at 6. If the
		// next length is 8, then 6 + 8 > 10, so 4 bytes are kept.
		while (i < DataCnt)
		{
			// Two or fewer bytes remain, which is too little to start a frame, so they are kept.
			if (i + 2 >= DataCnt)
			{
				m_LeaveCnt = DataCnt - i;
				break;
			}
			short Length = BitConverter.ToInt16(ms_RecvBytesC, i);
			// The length includes the 4-byte header, so any value below 4 is malformed; buffered
			// data is dropped and the connection flagged down.
			if (Length < 4)
			{
				UnityEngine.Debug.LogError("wrong msg Length=" + Length);
				m_LeaveCnt = 0;
				ms_IsConnect = false;
				break;
			}
			if (i + Length > DataCnt)
			{
				m_LeaveCnt = DataCnt - i;
				break;
			}
			short msgEID = BitConverter.ToInt16(ms_RecvBytesC, i + 2);

			// Returns the same registered instance each time, so its fields are overwritten by
			// every frame with this ID.
			Msg m = GetMsg(msgEID);
			if (m != null)
			{
				// The payload starts after the 4-byte header; UnPack reads it through ms_Pi, not
				// through the local i.
				m.UnPack(ms_RecvBytesC, i + 4, Length - 4);
				m.Excute();
			}
			else
			{
				UnityEngine.Debug.LogError("wrong msgEID=" + msgEID);
			}
			i += Length;
		}
		// Restores ms_Pi, which UnPack moved, to the start of the unconsumed bytes for SwapBuffer.
		ms_Pi = i;
		SwapBuffer();
	}

	public Msg GetMsg(int Type)
	{
		return MsgManager.Get().GetMsg(Type);
	}
	public static void BeginPack()
	{
		ms_SendPi = 0;
	}
	public static void EndPack()
	{

	}

	public static void PackByte(byte b)
	{
		ms_SendBytes[ms_SendPi++] = b;
	}
	public static void PackInt16(Int16 i)
	{
		byte[] b = BitConverter.GetBytes(i);
		ms_SendBytes[ms_SendPi++] = b[0];
		ms_SendBytes[ms_SendPi++] = b[1];
	}
	/// <summary>
	/// Overwrites two bytes at Index without moving ms_SendPi; Msg.EndPack uses it to patch the
	/// length at offset 0.
	/// </summary>
	public static void RePackInt16(Int16 i, int Index)
	{
		byte[] b = BitConverter.GetBytes(i);
		ms_SendBytes[Index++] = b[0];
		ms_SendBytes[Index++] = b[1];
	}
	public static void PackInt32(Int32 i)
	{
		byte[] b = BitConverter.GetBytes(i);
		ms_SendBytes[ms_SendPi++] = b[0];
		ms_SendBytes[ms_SendPi++] = b[1];
		ms_SendBytes[ms_SendPi++] = b[2];
		ms_SendBytes[ms_SendPi++] = b[3];
	}

	public static void PackFloat(float i)
	{
		byte[] b = BitConverter.GetBytes(i);
		ms_SendBytes[ms_SendPi++] = b[0];
		ms_SendBytes[ms_SendPi++] = b[1];
		ms_SendBytes[ms_SendPi++] = b[2];
		ms_SendBytes[ms_SendPi++] = b[3];
	}

	public static void PackInt64(Int64 i)
	{
		byte[] b = BitConverter.GetBytes(i);
		ms_SendBytes[ms_SendPi++] = b[0];
		ms_SendBytes[ms_SendPi++] = b[1];
		ms_SendBytes[ms_SendPi++] = b[2];
		ms_SendBytes[ms_SendPi++] = b[3];
		ms_SendBytes[ms_SendPi++] = b[4];
		ms_SendBytes[ms_SendPi++] = b[5];
		ms_SendBytes[ms_SendPi++] = b[6];
		ms_SendBytes[ms_SendPi++] = b[7];
	}


	/// <summary>
	/// Writes a 2-byte UTF-8 byte count and then the bytes, and returns the total written, for
	/// example 4 for "ab".
	/// </summary>
	public static Int16 PackString(string s)
	{
		Int16 l = 0;
		byte[] b = System.Text.Encoding.UTF8.GetBytes(s);
		MNet.PackInt16((Int16)b.Length); l += 2;
		for (int i = 0; i < b.Length; i++) { MNet.PackByte(b[i]); l++; }
		return l;
	}

	public static void BeginUnPack(int Index)
	{
		ms_Pi = Index;
	}
	public static void EndUnPack()
	{

	}
	public static byte UnPackByte()
	{
		return ms_RecvBytesC[ms_Pi++];
	}
	public static Int16 UnPackInt16()
	{
		// BitConverter uses host byte order, so the server must use the same order.
		Int16 i = BitConverter.ToInt16(ms_RecvBytesC, ms_Pi);
		ms_Pi += 2;
		return i;
	}
	public static Int32 UnPackInt32()
	{
		Int32 i = BitConverter.ToInt32(ms_RecvBytesC, ms_Pi);
		ms_Pi += 4;
		return i;


	}
	public static float UnPackFloat()
	{
		float i = BitConverter.ToSingle(ms_RecvBytesC, ms_Pi);
		ms_Pi += 4;
		return i;


	}

	public static Int64 UnPackInt64()
	{
		Int64 i = BitConverter.ToInt64(ms_RecvBytesC, ms_Pi);
		ms_Pi += 8;
		return i;
	}
	public static string UnPackString()
	{
		// The prefix is a byte count, not a character count, and the cursor moves past exactly
		// that many bytes.
		Int16 s = UnPackInt16();
		string ss = System.Text.Encoding.UTF8.GetString(ms_RecvBytesC, ms_Pi, s);
		ms_Pi += s;
		return ss;
	}

}
