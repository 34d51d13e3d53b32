namespace Pritenor.Net
{
	/// <summary>
	/// Marks any socket handler; RegisterHandler routes it by the interfaces it implements.
	/// </summary>
	public interface ISocketHandler
	{
	}

	/// <summary>
	/// A handler for messages of one reference type, called with the stage it is running in.
	/// </summary>
	public interface ISocketHandler<TMessage> : ISocketHandler where TMessage : class
	{
		void Process(SocketHandlerContext context, TMessage message, ProcessingStage stage);
	}
}
