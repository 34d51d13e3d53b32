using System;

namespace Pritenor.Net
{
	/// <summary>
	/// The shared contract for client and server: lifecycle, message pipelines, events, and a
	/// lookup of registered services.
	/// </summary>
	public interface ISocketService : IServiceProvider
	{
		/// <summary>
		/// 获取当前设置。
		/// </summary>
		SocketServiceConfig Configuration { get; }

		/// <summary>
		/// 当前通道中存在的连接数。
		/// </summary>
		long ConnectionCount { get; }

		/// <summary>
		/// 服务启动时间。
		/// </summary>
		DateTime StartedTime { get; }

		/// <summary>
		/// 服务停止时间。
		/// </summary>
		DateTime StoppedTime { get; }

		/// <summary>
		/// 启动通道。
		/// </summary>
		bool Start();

		/// <summary>
		/// 停止通道。
		/// </summary>
		void Stop();

		/// <summary>
		/// 是否正在运行。
		/// </summary>
		bool IsRunning { get; }

		/// <summary>
		/// Called with the session's receive buffer; handlers are expected to consume the bytes
		/// they parse.
		/// </summary>
		void ProcessIncomingMessage(SocketSession session, object message);

		/// <summary>
		/// Runs the outgoing handlers, which produce what is queued for sending.
		/// </summary>
		void ProcessOutgoingMessage(SocketSession session, object message);

		/// <summary>
		/// 当会话建立时发生。
		/// </summary>
		event SessionEventHandler BeginSession;

		/// <summary>
		/// 当会话结束时发生。
		/// </summary>
		event SessionEventHandler EndSession;

		/// <summary>
		/// 当会话异常时发生。
		/// </summary>
		event SessionExceptionEventHandler SessionError;

		/// <summary>
		/// 当收到请求时发生。
		/// </summary>
		event MessageEventHandler BeginRequest;

		/// <summary>
		/// 当完成请求时发生。
		/// </summary>
		event MessageEventHandler EndRequest;

		/// <summary>
		/// 当服务启动后发生。
		/// </summary>
		event Action<ISocketService> Started;

		/// <summary>
		/// 当服务停止运行时发生。
		/// </summary>
		event Action<ISocketService> Stopped;

		/// <summary>
		/// 附加或替换指定的服务。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="service">服务实例。</param>
		ISocketService RegisterService<T>(T service) where T : class;

		/// <summary>
		/// 获取指定的服务。
		/// </summary>
		/// <typeparam name="T">服务类型。</typeparam>
		/// <returns>指定服务类型的实例。</returns>
		T GetService<T>() where T : class;

		/// <summary>
		/// These registration methods return the service so that calls can be chained.
		/// </summary>
		ISocketService RegisterIncomingMessageHandler(IIncomingMessageHandler handler);

		ISocketService RegisterIncomingMessageHandler<TMessage>(Action<SocketHandlerContext, TMessage> handler) where TMessage : class;

		ISocketService RegisterIncomingMessageHandlerFactory<TMessage>(Func<SocketSession, TMessage, ISocketHandler<TMessage>> factory) where TMessage : class;

		ISocketService RegisterOutgoingMessageHandler(IOutgoingMessageHandler handler);

		ISocketService RegisterOutgoingMessageHandlerFactory(Func<SocketSession, object, ISocketHandler<object>> factory);

		ISocketService RegisterOutgoingMessageHandler(Action<SocketHandlerContext, object> handler);
	}
}
