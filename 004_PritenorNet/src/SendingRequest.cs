/*
 * Tracks one outgoing message as it goes out in chunks: Offset counts bytes sent, Remaining bytes
 * left.
 */
namespace Pritenor.Net
{
	public class SendingRequest
	{
		public SendingRequest(object message)
		{
			Message = message;
			this.Offset = 0;

			// Other message types keep Remaining at 0, which ProcessSendingRequest drops.
			if (message is byte[])
				Remaining = (message as byte[]).Length;
		}

		public object Message { get; private set; }

		public int Remaining { get; set; }

		public int Offset { get; set; }

		public void Reset()
		{
			this.Offset = 0;
			this.Remaining = 0;
		}
	}
}
