namespace Pritenor.Net
{
	/// <summary>
	/// Runs in the outgoing pipeline for what a session sends.
	/// </summary>
	public interface IOutgoingMessageHandler : ISocketHandler<object>
	{
	}
}
