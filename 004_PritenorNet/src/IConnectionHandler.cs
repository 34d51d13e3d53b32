namespace Pritenor.Net
{
	/// <summary>
	/// Runs in the connection pipeline for each accepted socket before a session is created.
	/// </summary>
	public interface IConnectionHandler : ISocketHandler<object>
	{
	}
}
