using System;
using System.IO;
using System.Net.Sockets;
using Mine;
using NetGame;
using ProtoBuf;

namespace TKNetwork
{
    /// <summary>
    /// The match socket. Frames are [u16 total length, little-endian, with the 6-byte header][u32
    /// protocol id, big-endian][protobuf body], as Package reads them. Bytes arrive on a socket
    /// thread; Update parses them on the main thread.
    /// </summary>
    public class TKTCPClient
    {
        /// <summary>Debug switches (DebugControl): off, messages are not sent or not handled.</summary>
        public static bool EnableSend = true;
        public static bool EnableRecv = true;

        /// <summary>Called when the server ends the connection; may run off the main thread.</summary>
        public Action OnSocketClosedCallback;
        /// <summary>Called when the connect fails; may run off the main thread.</summary>
        public Action OnConnectedFailedCallback;

        Socket m_socket;
        NetBuff m_recvBuff = new NetBuff();
        byte[] m_readBuff = new byte[65536];

        /// <summary>
        /// Connects in the background; once connected it authenticates and starts reading.
        /// </summary>
        public void ConnectAsyn(string ip, int port)
        {
            Close();
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            m_socket = socket;
            socket.BeginConnect(ip, port, (IAsyncResult ar) =>
            {
                try
                {
                    socket.EndConnect(ar);
                }
                catch (Exception e)
                {
                    LogManager.LogError("TCP connect failed: " + e.Message);
                    if (m_socket == socket && OnConnectedFailedCallback != null)
                    {
                        OnConnectedFailedCallback();
                    }
                    return;
                }
                TKTCPProtocolHandler.UserAuthen_Req();
                BeginReceive(socket);
            }, null);
        }

        void BeginReceive(Socket socket)
        {
            try
            {
                socket.BeginReceive(m_readBuff, 0, m_readBuff.Length, SocketFlags.None, (IAsyncResult ar) =>
                {
                    int count = 0;
                    try
                    {
                        count = socket.EndReceive(ar);
                    }
                    catch (Exception)
                    {
                    }
                    if (count > 0)
                    {
                        lock (m_recvBuff)
                        {
                            m_recvBuff.AppendBuff(m_readBuff, 0, count);
                        }
                        BeginReceive(socket);
                    }
                    else
                    {
                        OnClosed(socket);
                    }
                }, null);
            }
            catch (Exception)
            {
                OnClosed(socket);
            }
        }

        /// <summary>
        /// The socket ended without Close: the callback runs once.
        /// </summary>
        void OnClosed(Socket socket)
        {
            if (m_socket != socket)
            {
                return;
            }
            Close();
            LogManager.Log("TCP socket closed");
            if (OnSocketClosedCallback != null)
            {
                OnSocketClosedCallback();
            }
        }

        /// <summary>
        /// Frames msg under protocolId and sends it. Nothing is sent while the socket is closed.
        /// </summary>
        public void Send<T>(ProtocolId protocolId, T msg)
        {
            Socket socket = m_socket;
            if (!EnableSend || socket == null || !socket.Connected)
            {
                LogManager.Log("TCP not sent: " + protocolId);
                return;
            }
            MemoryStream stream = new MemoryStream();
            stream.SetLength(6);
            stream.Position = 6;
            Serializer.Serialize(stream, msg);
            byte[] package = stream.ToArray();
            uint pid = (uint)protocolId;
            package[0] = (byte)package.Length;
            package[1] = (byte)(package.Length >> 8);
            package[2] = (byte)(pid >> 24);
            package[3] = (byte)(pid >> 16);
            package[4] = (byte)(pid >> 8);
            package[5] = (byte)pid;
            try
            {
                socket.Send(package);
            }
            catch (Exception)
            {
                OnClosed(socket);
            }
        }

        /// <summary>
        /// Called each frame: hands every complete package received so far to TKTCPProtocolHandler.
        /// </summary>
        public void Update()
        {
            if (!EnableRecv)
            {
                return;
            }
            lock (m_recvBuff)
            {
                Package.Parse(ref m_recvBuff);
            }
        }

        /// <summary>
        /// Closes the socket without calling OnSocketClosedCallback and drops unparsed bytes.
        /// </summary>
        public void Close()
        {
            Socket socket = m_socket;
            m_socket = null;
            if (socket != null)
            {
                socket.Close();
            }
            lock (m_recvBuff)
            {
                m_recvBuff.Clear();
            }
        }
    }
}
