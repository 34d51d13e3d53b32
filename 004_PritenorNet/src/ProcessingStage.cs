/*
 * Stages passed to handlers: connection, receiving, or sending.
 */
namespace Pritenor.Net
{
	public enum ProcessingStage
	{
		Connection = 0,
		Receiving = 1,
		Sending = 2,
	}
}
