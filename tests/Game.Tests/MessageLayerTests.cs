/*
 * Checks how MNet reads length-prefixed frames from a loopback TCP server and hands their fields
 * to the game's handlers, which write them into StaticData. Each test gets a fresh game state and
 * a client already connected to its own listener. The test then sends raw bytes from the accepted
 * server socket and pumps MNet with Tick so the client reads them. Dispose closes the client, the
 * server socket and the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The message layer that every job rests on: frames that a loopback server packs are read by
/// MNet into the game's handlers.
/// </summary>
public class MessageLayerTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, which is only known once Start has run.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    Socket server;

    public MessageLayerTests()
    {
        GameRun.Fresh();
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Connect has to succeed before AcceptSocket, which blocks until a client arrives.
        Assert.True(MNet.Get().Connect("127.0.0.1", port));
        server = listener.AcceptSocket();
    }

    /// <summary>
    /// Packs a frame as a two-byte length, a two-byte id and the payload; the length counts the
    /// four header bytes as well, so an empty payload gives a length of 4.
    /// </summary>
    static byte[] Frame(short id, params byte[][] fields)
    {
        var payload = new List<byte>();
        foreach (byte[] f in fields) payload.AddRange(f);
        var frame = new List<byte>(BitConverter.GetBytes((short)(payload.Count + 4)));
        frame.AddRange(BitConverter.GetBytes(id));
        frame.AddRange(payload);
        return frame.ToArray();
    }

    /// <summary>
    /// A string field is a two-byte byte count followed by its UTF-8 bytes, so "Hero" takes 2 + 4 =
    /// 6 bytes.
    /// </summary>
    static byte[] Str(string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s);
        var r = new List<byte>(BitConverter.GetBytes((short)b.Length));
        r.AddRange(b);
        return r.ToArray();
    }

    /// <summary>
    /// The payload is 8 + 6 + 6 + 4 + 4 + 4 + 2 = 34 bytes, so the frame is 38 bytes long with a
    /// length field of 38.
    /// </summary>
    static readonly byte[] PlayerMain = Frame(1003, BitConverter.GetBytes(77L), Str("Hero"), Str("acc9"),
        BitConverter.GetBytes(1200), BitConverter.GetBytes(30), BitConverter.GetBytes(5), new byte[] { 1, 3 });

    static void Tick(int times)
    {
        // The short sleeps give loopback data time to arrive between reads; 20 ticks wait at least
        // 100 ms.
        for (int i = 0; i < times; i++) { MNet.Get().Tick(); Thread.Sleep(5); }
    }

    [Fact]
    public void AFrameReachesItsHandlerWithItsFields()
    {
        server.Send(PlayerMain);
        Tick(20);
        Assert.Equal(77L, StaticData.PlayerGid);
        Assert.Equal("Hero", StaticData.PlayerName);
        Assert.Equal("acc9", StaticData.PlayerAccount);
        Assert.Equal(1200, StaticData.role_prop1);
        Assert.Equal(30, StaticData.role_prop2);
        Assert.Equal(5, StaticData.role_prop3);
        Assert.False(StaticData.isGuidance);
        Assert.True(MNet.ms_IsConnect);
    }

    [Fact]
    public void AFrameInTwoPiecesIsReadWhole()
    {
        // Nine bytes are the 4-byte header and 5 of the 8 gid bytes, so the frame is cut inside
        // its first field.
        server.Send(PlayerMain, 0, 9, SocketFlags.None);
        Tick(10);
        // The handler must not run on a partial frame, so the account is still empty.
        Assert.Equal(string.Empty, StaticData.PlayerAccount);
        server.Send(PlayerMain, 9, PlayerMain.Length - 9, SocketFlags.None);
        Tick(10);
        Assert.Equal("acc9", StaticData.PlayerAccount);
        Assert.Equal(5, StaticData.role_prop3);
    }

    [Fact]
    public void AFrameShorterThanItsHeaderEndsTheConnection()
    {
        // The length field says 3, which is less than the 4 header bytes.
        server.Send(new byte[] { 3, 0, 0xEB, 3 });
        Tick(10);
        Assert.False(MNet.ms_IsConnect);
        Assert.Null(MNet.Get().m_Soc);
    }

    [Fact]
    public void ARefusedConnectionFails()
    {
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Once the listener is stopped, its port refuses connections.
        listener.Stop();
        Assert.False(MNet.Get().Connect("127.0.0.1", port));
        Assert.Null(MNet.Get().m_Soc);
    }

    public void Dispose()
    {
        MNet.Get().DisConnect();
        server.Close();
        listener.Stop();
    }
}
