namespace Pritenor.Net
{
	/// <summary>
	/// A handler for messages of one reference type, called with the stage it is running in.
	/// </summary>
	public interface ISocketHandler<TMessage> : ISocketHandler where TMessage : class
	{
		void Process(SocketHandlerContext context, TMessage message, ProcessingStage stage);
	}
}
