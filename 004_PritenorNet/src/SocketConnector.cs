/*
 * Opens one outgoing TCP connection to the configured remote endpoint and blocks the caller of
 * Start until the attempt finishes. Start issues ConnectAsync and then waits on an auto-reset
 * event that ProcessConnect sets in its finally block. ProcessConnect runs either from the
 * Completed callback or directly from Start when the connect finished at once. On success it
 * raises RemoteSocketConnected with the connected socket before Start returns; on failure Start
 * closes the socket. Stop disposes the connect arguments and closes the wait event.
 */
using System;

using System.Net.Sockets;
using System.Threading;

namespace Pritenor.Net
{
    public class SocketConnector
    {
        public SocketConnectorConfig Configuration { get; private set; }

        public Socket Socket { get; private set; }
        private SocketAsyncEventArgs m_connectAsyncEventArgs = null;

        private AutoResetEvent m_autoConnectEvent = new AutoResetEvent(false);

        public SocketConnector(SocketConnectorConfig config)
        {
            Configuration = config;
        }

        public bool Start()
        {
            if (Logger.IsVerboseEnabled)
                Logger.Verbose("连接器尝试连接到：" + Configuration.RemoteEndPoint.ToString());

            // A new socket is made on every Start, and it takes the endpoint's address family so
            // that IPv4 and IPv6 endpoints both work.
            this.Socket = new Socket(Configuration.RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Stop closes the event, so a Start after Stop makes a new one.
            if (this.m_autoConnectEvent == null)
                this.m_autoConnectEvent = new AutoResetEvent(false);
            try
            {
                this.Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                this.Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);

                this.m_connectAsyncEventArgs = new SocketAsyncEventArgs();
                this.m_connectAsyncEventArgs.RemoteEndPoint = Configuration.RemoteEndPoint;
                this.m_connectAsyncEventArgs.Completed += (sender, e) => this.ProcessConnect(e);

                bool willRaiseEvent = this.Socket.ConnectAsync(this.m_connectAsyncEventArgs);
                // When ConnectAsync returns true the result arrives later through Completed, so
                // this thread waits for ProcessConnect to signal; when it returns false the
                // operation has already finished and ProcessConnect runs here on this thread.
                if (willRaiseEvent)
                { this.m_autoConnectEvent.WaitOne(); }
                else
                { this.ProcessConnect(this.m_connectAsyncEventArgs); }

                // The outcome is read from the arguments after either path, because ProcessConnect
                // only logs a failure and returns nothing.
                bool result = this.m_connectAsyncEventArgs.SocketError == SocketError.Success;
                if (result)
                {
                    if (Logger.IsVerboseEnabled) Logger.Verbose("连接器已连接到：" + Configuration.RemoteEndPoint.ToString());
                }
                else
                {
                    if (Logger.IsVerboseEnabled) Logger.Verbose("连接器未能连接到：" + Configuration.RemoteEndPoint.ToString());
                    // No session takes the socket that failed to connect, so it is closed here.
                    this.Socket.Close();
                }

                return result;
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("启动连接器时发生异常。远程端点：{0}。异常信息：{1}", Configuration.RemoteEndPoint, ex.Message));

                if (this.m_autoConnectEvent != null)
                    this.m_autoConnectEvent.Set();
            }

            return false;
        }

        public event EventHandler<SocketEventArgs> RemoteSocketConnected;

        /// <summary>
        /// Subscribers to RemoteSocketConnected therefore run before Start returns, on whichever
        /// thread completed the connect.
        /// </summary>
        private void ProcessConnect(SocketAsyncEventArgs e)
        {
            try
            {
                if (e.SocketError != SocketError.Success)
                {
                    SocketError socketError = e.SocketError;
                    Logger.Error(string.Format("异步连接远程机器时发生套接字异常。错误码：{0}", (int)socketError));
                    return;
                }

                if (RemoteSocketConnected != null)
                    RemoteSocketConnected(this, new SocketEventArgs(this.Socket));
            }
            finally
            {
                // Setting the event in finally releases Start's wait on every path, including a
                // failed connect and an exception thrown by a subscriber.
                if (this.m_autoConnectEvent != null)
                    this.m_autoConnectEvent.Set();
            }
        }

        public void Stop()
        {
            // Calling Stop before any Start finds no socket and does nothing.
            if (this.Socket == null)
                return;

            if (this.m_connectAsyncEventArgs != null)
            {
                this.m_connectAsyncEventArgs.Completed -= (sender, e) => this.ProcessConnect(e);
                this.m_connectAsyncEventArgs.Dispose();
            }
            this.m_connectAsyncEventArgs = null;

            if (this.m_autoConnectEvent != null)
            {
                this.m_autoConnectEvent.Close();
            }
            m_autoConnectEvent = null;

            if (Logger.IsVerboseEnabled)
                Logger.Verbose("连接器已停止。远程端点：" + Configuration.RemoteEndPoint.ToString());
        }
    }
}
