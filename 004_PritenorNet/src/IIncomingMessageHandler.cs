namespace Pritenor.Net
{
	/// <summary>
	/// Runs in the incoming pipeline for what a session receives.
	/// </summary>
	public interface IIncomingMessageHandler : ISocketHandler<object>
	{
	}
}
