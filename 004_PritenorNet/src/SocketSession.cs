/*
 * Wraps one connected socket: it keeps a receive loop running, appends each received chunk to a
 * byte buffer passed to the service's incoming pipeline, and sends queued byte requests in chunks
 * of at most the buffer size. Open must run first; it borrows one SocketAsyncEventArgs for
 * receives and one for sends from the service's IAsyncEventArgsProvider, and Close gives both
 * back. Status is a set of SessionStatus flags changed by compare-and-swap, so the receive and
 * send paths can update it from different threads. An AutoResetEvent lets one request go out at a
 * time: PerformSend waits on it, and ProcessSend sets it when a request is fully sent.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Pritenor.Net
{
	public class SocketSession
	{
		/// <summary>
		/// Copied from the service configuration; caps the bytes of each receive and of each send
		/// chunk.
		/// </summary>
		private int m_bufferSize = 0;

		/// <summary>
		/// Holds received bytes across receives; whatever the pipeline leaves in it waits for the
		/// next receive.
		/// </summary>
		private ByteBuffer m_recvBuffer;

		/// <summary>
		/// Created signalled in Open; PerformSend waits on it before each request, and ProcessSend
		/// or an error path sets it again.
		/// </summary>
		private AutoResetEvent m_autoSendAsyncEvent = null;
		private ConcurrentQueue<SendingRequest> m_sendingQueue;

		private SocketAsyncEventArgs m_recvEventArgs;
		private SocketAsyncEventArgs m_sendEventArgs;

		private IncomingMessageHandlerContext m_receivingMessageContext;

		/// <summary>
		/// 1 while PerformSend drains the queue; ProcessSendingRequest starts PerformSend only when
		/// it reads 0.
		/// </summary>
		private long m_isSending = 0;

		/// <summary>
		/// Based on the <see cref="SessionStatus"/>.
		/// </summary>
		private int m_currentStatusValue = 0;

		protected AutoResetEvent AutoSendAsyncEvent
		{
			get { return m_autoSendAsyncEvent; }
		}

		protected ConcurrentQueue<SendingRequest> SendingQueue
		{
			get { return m_sendingQueue; }
		}

		internal IncomingMessageHandlerContext ReceivingMessageContext
		{
			get { return m_receivingMessageContext; }

			set
			{
				m_receivingMessageContext = value;
			}
		}

		private DateTime m_lastIOTime = DateTime.MinValue;
		private DateTime m_lastSendTime = DateTime.MinValue;
		private DateTime m_lastRecvTime = DateTime.MinValue;

		public event Action<SocketSession, Socket> Closing;

		public event Action<SocketSession> Closed;
		public event Action<SocketSession, Exception> Error;

		public virtual ISocketService Service { get; protected set; }

		public virtual Socket Socket { get; protected set; }

		public virtual int Id { get; set; }

		public virtual IPEndPoint LocalEndPoint { get; protected set; }

		public virtual IPEndPoint RemoteEndPoint { get; protected set; }

		public SessionStatus CurrentStatus
		{
			get { return (SessionStatus)m_currentStatusValue; }
		}

		public DateTime LastIOTime
		{
			get
			{
				// The later of the send and receive times; a session with no traffic returns
				// DateTime.MinValue.
				return m_lastSendTime > m_lastRecvTime ? m_lastSendTime : m_lastRecvTime;
			}
		}

		public DateTime LastSendTime
		{
			get
			{
				return m_lastSendTime;
			}
		}

		public DateTime LastReceiveTime
		{
			get
			{
				return m_lastRecvTime;
			}
		}

		public virtual object UserToken { get; set; }

		private SocketSession()
		{ }

		public SocketSession(ISocketService service, Socket socket)
		{
			this.Service = service;
			this.Socket = socket;

			// Equals, GetHashCode and the server's session dictionary all rely on this Id.
			this.Id = socket.Handle.ToInt32();
			this.LocalEndPoint = socket.LocalEndPoint as IPEndPoint;
			this.RemoteEndPoint = socket.RemoteEndPoint as IPEndPoint;

			this.m_bufferSize = service.Configuration.BufferSize;
			this.m_recvBuffer = new Pritenor.Net.ByteBuffer(m_bufferSize);
			this.m_sendingQueue = new ConcurrentQueue<SendingRequest>();

			this.m_receivingMessageContext = new IncomingMessageHandlerContext(this);
		}

		public virtual bool Open()
		{
			if (!CheckStatus(SessionStatus.Normal))
				return false;

			IncludeStatus(SessionStatus.Opening);

			// Args are borrowed only when not already held, so an Open after a failed one reuses
			// them.
			if (m_recvEventArgs == null)
			{
				m_recvEventArgs = CreateSocketAsyncEventArgs();
			}

			if (m_sendEventArgs == null)
			{
				m_sendEventArgs = CreateSocketAsyncEventArgs();
			}

			if (m_autoSendAsyncEvent == null)
			{
				m_autoSendAsyncEvent = new AutoResetEvent(true);
			}

			if (this.Socket.Connected)
			{
				// A false result means the receive completed synchronously without raising
				// Completed, so it is processed here.
				if (!Socket.ReceiveAsync(m_recvEventArgs))
					ProcessReceive(m_recvEventArgs);

				ExcludeStatus(SessionStatus.Opening);
				IncludeStatus(SessionStatus.Opened);

				return true;
			}
			else
			{
				// The flags are cleared, but the borrowed args stay with the session until Close.
				ResetStatus();
				return false;
			}
		}

		private SocketAsyncEventArgs CreateSocketAsyncEventArgs()
		{
			// The same provider takes the args back in CleanSocketAsyncEventArgs.
			var provider = Service.GetService<IAsyncEventArgsProvider>();

			var arg = provider.GetAsyncEventArgs(this.Socket);
			arg.Completed += new EventHandler<SocketAsyncEventArgs>(OnAsyncOperationCompleted);
			// For the send args PerformSend replaces this with the current SendingRequest.
			arg.UserToken = this;

			return arg;
		}

		/// <summary>
		/// 关闭当前会话。
		/// </summary>
		public virtual void Close()
		{
			// The Closing flag stops re-entry when both the receive path and the send path call
			// Close. It is tested and set in one compare-and-swap, so only one of them goes on.
			int status;
			do
			{
				status = m_currentStatusValue;
				if (this.Socket == null || (status & (int)SessionStatus.Closing) != 0)
					return;
			} while (status != Interlocked.CompareExchange(ref m_currentStatusValue, status | (int)SessionStatus.Closing, status));

			// Raised while Socket is still set, before any args are returned.
			if (Closing != null)
				Closing(this, this.Socket);

			CleanSocketAsyncEventArgs(m_recvEventArgs);
			CleanSocketAsyncEventArgs(m_sendEventArgs);

			// Pending requests are dropped by swapping in an empty queue.
			m_sendingQueue = new ConcurrentQueue<SendingRequest>();

			if (m_autoSendAsyncEvent != null)
			{
				// A request waiting in PerformSend is let go before the event is closed.
				m_autoSendAsyncEvent.Set();
				m_autoSendAsyncEvent.Close();
				m_autoSendAsyncEvent = null;
			}

			// Closed handlers still see the Socket; it is cleared afterwards.
			if (Closed != null)
				Closed(this);

			this.Socket = null;

			// Cleared only once Socket is null, so a second Close cannot pass the check above.
			ResetStatus();
		}

		private void CleanSocketAsyncEventArgs(SocketAsyncEventArgs e)
		{
			if (e != null)
			{
				// A delegate for the same method and instance matches the one added in
				// CreateSocketAsyncEventArgs, so pooled args no longer call back into this
				// session.
				e.Completed -= new EventHandler<SocketAsyncEventArgs>(OnAsyncOperationCompleted);
				e.UserToken = null;

				var provider = Service.GetService<IAsyncEventArgsProvider>();
				provider.ReleaseAsyncEventArgs(e);
			}
		}

		void OnAsyncOperationCompleted(object sender, SocketAsyncEventArgs e)
		{
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Receive:
					ProcessReceive(e);
					break;

				case SocketAsyncOperation.Send:
					ProcessSend(e);
					break;

				default:
					break;
			}

			GC.Collect(GC.MaxGeneration, GCCollectionMode.Optimized);
		}

		private void ProcessReceive(SocketAsyncEventArgs e)
		{
			// Zero bytes means the peer closed the connection; that and any socket error reach
			// Close at the end.
			if (e.BytesTransferred > 0 && e.SocketError == SocketError.Success)
			{
				IncludeStatus(SessionStatus.Receiving);

				m_lastRecvTime = DateTime.Now;

				try
				{
					m_recvBuffer.Add(e.Buffer, e.Offset, e.BytesTransferred);

					var remain = 0;

					// Example: with 30 bytes buffered, a call that consumes a 10-byte message
					// leaves 20 and loops again; a call that leaves 20 unchanged, such as a
					// partial message, stops the loop until more data arrives.
					while ((remain = m_recvBuffer.Count) > 0)
					{
						this.Service.ProcessIncomingMessage(this, m_recvBuffer);

						if (remain == m_recvBuffer.Count)
						{
							break;
						}
					}
				}
				catch (Exception ex)
				{
					if (Logger.IsErrorEnabled)
					{
						Logger.Error(string.Format("系统在接收数据时发生异常。会话 Id：{0}。异常信息：{1}", Id, ex));
					}

					// A processing error is reported but does not close the session; the receive
					// below is still re-armed.
					if (Error != null)
						Error(this, ex);
				}

				ExcludeStatus(SessionStatus.Receiving);

				if (this.Socket != null && this.Socket.Connected)
				{
					try
					{
						e.SetBuffer(0, m_bufferSize);
						// Synchronous completions recurse into ProcessReceive.
						if (!this.Socket.ReceiveAsync(e))
							ProcessReceive(e);
					}
					catch (SocketException)
					{
						Close();
					}
					catch (ObjectDisposedException)
					{ }

					// Successful receives end here; only failed receives or a lost socket reach
					// the Close below.
					return;
				}
			}

			Close();
		}

		public virtual void Send(object message)
		{
			// Ignored while the service is stopped; a null message throws only while it runs.
			if (!Service.IsRunning)
				return;

			if (message == null)
				throw new ArgumentNullException("message", "发送消息时发生异常：消息对象为空，无法传输。");

			// The message passes through the service's outgoing pipeline rather than straight to
			// the socket.
			Service.ProcessOutgoingMessage(this, message);
		}

		public virtual void Send(byte[] buffer, int offset, int count)
		{
			// The slice is copied so later changes to the caller's array do not reach the send,
			// e.g. offset 4 and count 10 copy bytes 4 to 13; the copy then goes through
			// Send(object).
			byte[] packet = new byte[count];
			System.Buffer.BlockCopy(buffer, offset, packet, 0, count);
			Send(packet);
		}

		internal virtual void ProcessSendingRequest(SendingRequest request)
		{
			// Requests with nothing to send, such as non-byte messages or empty arrays, are
			// dropped.
			if (!Service.IsRunning || request == null || request.Remaining == 0)
				return;

			this.m_sendingQueue.Enqueue(request);

			// If a drain is already running it takes this request from the queue.
			if (m_isSending == 0)
				PerformSend(m_sendEventArgs);
		}

		protected virtual void PerformSend(SocketAsyncEventArgs e)
		{
			if (!Service.IsRunning)
				return;

			SendingRequest sendingRequest = null;
			var count = 0;

			m_isSending = 1;

			while (this.Socket != null && this.Socket.Connected && Service.IsRunning)
			{
				if (!this.m_sendingQueue.TryDequeue(out sendingRequest))
				{
					// A request queued after TryDequeue but before the flag is cleared saw the flag
					// still set and started no send, so the queue is looked at once more.
					Interlocked.Exchange(ref m_isSending, 0);
					if (this.m_sendingQueue.IsEmpty)
						break;
					m_isSending = 1;
					continue;
				}

				// Blocks until the previous request is fully sent and ProcessSend sets the event.
				if (m_autoSendAsyncEvent != null)
					m_autoSendAsyncEvent.WaitOne();

				m_isSending = 1;

				try
				{
					// The first chunk is at most one buffer, e.g. a 600-byte message with a
					// 256-byte buffer sends 256 here.
					count = sendingRequest.Remaining < m_bufferSize ? sendingRequest.Remaining : m_bufferSize;

					e.SetBuffer(0, count);

					System.Buffer.BlockCopy(sendingRequest.Message as byte[], 0, e.Buffer, 0, count);

					// ProcessSend reads the request back from UserToken to advance it.
					e.UserToken = sendingRequest;

					// The socket is checked again after the wait, since Close may have run in
					// between.
					if (this.Socket == null || !this.Socket.Connected)
					{
						if (m_autoSendAsyncEvent != null)
							m_autoSendAsyncEvent.Set();

						break;
					}

					IncludeStatus(SessionStatus.Sending);
					// A synchronous completion is processed inline before the next request is
					// taken.
					if (!this.Socket.SendAsync(e))
						ProcessSend(e);
				}
				catch (ObjectDisposedException)
				{
					// The send never started, so ProcessSend will not set the event for the next
					// request.
					if (m_autoSendAsyncEvent != null)
						m_autoSendAsyncEvent.Set();
				}
				catch (InvalidOperationException ex)
				{
					// The request is skipped and the event set, so the loop moves to the next
					// request.
					Debug.WriteLine(ex);
					if (m_autoSendAsyncEvent != null)
						m_autoSendAsyncEvent.Set();
					if (Error != null)
						Error(this, ex);
				}
			}

			ExcludeStatus(SessionStatus.Sending);

			m_isSending = 0;
		}

		protected virtual void ProcessSend(SocketAsyncEventArgs e)
		{
			// Zero bytes or a socket error closes the session.
			if (e.BytesTransferred > 0
				&& this.Socket.Connected
				&& e.SocketError == SocketError.Success)
			{
				m_lastSendTime = DateTime.Now;

				var request = e.UserToken as SendingRequest;

				// Continuing the 600-byte example with a 256-byte buffer: after the first send
				// Offset is 256 and Remaining 344, then 512 and 88, then Remaining 0 ends the
				// request.
				request.Offset += e.BytesTransferred;
				request.Remaining -= e.BytesTransferred;

				var count = request.Remaining < m_bufferSize ? request.Remaining : m_bufferSize;

				if (count > 0)
				{
					e.SetBuffer(0, count);

					Buffer.BlockCopy(request.Message as byte[], request.Offset, e.Buffer, 0, count);
					e.UserToken = request;

					if (!Socket.SendAsync(e))
						ProcessSend(e);
				}
				else
				{
					// A finished request is reset, and the event lets PerformSend take the next
					// one.
					request.Reset();
					request = null;

					if (m_autoSendAsyncEvent != null)
						m_autoSendAsyncEvent.Set();
				}
			}
			else
				Close();
		}

		protected void IncludeStatus(SessionStatus status)
		{
			int CurrentValue, NewCurrentValue;
			// If another thread changes the flags between the read and the swap, the compare fails
			// and the loop retries.
			do
			{
				CurrentValue = m_currentStatusValue;
				NewCurrentValue = m_currentStatusValue | (int)status;
			} while (CurrentValue != System.Threading.Interlocked.CompareExchange(ref m_currentStatusValue, NewCurrentValue, CurrentValue));
		}

		protected void ExcludeStatus(SessionStatus status)
		{
			int CurrentValue, NewCurrentValue;
			do
			{
				CurrentValue = m_currentStatusValue;
				NewCurrentValue = m_currentStatusValue & ~(int)status;
			} while (CurrentValue != System.Threading.Interlocked.CompareExchange(ref m_currentStatusValue, NewCurrentValue, CurrentValue));
		}

		public bool CheckStatus(SessionStatus status)
		{
			// True only when every bit of the given status is set, so a status of 0 always passes.
			return (m_currentStatusValue & (int)status) == (int)status;
		}

		protected void ResetStatus()
		{
			// Clears every flag, Closing included.
			Interlocked.Exchange(ref m_currentStatusValue, 0);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override bool Equals(object obj)
		{
			var other = obj as SocketSession;
			// Identity rests on Id alone, so two sessions with the same socket handle compare
			// equal.
			return other != null && other.Id == Id;
		}

		public override string ToString()
		{
			return string.Format("Session: {0}, RemoteEndPoint: {1}, LocalEndPoint: {2}", Id, RemoteEndPoint, LocalEndPoint);
		}
	}
}
