/*
 * Common pipeline contract: handlers are added, and failures surface through LastError.
 */
using System;
using System.Net.Sockets;

namespace Pritenor.Net
{
	public interface ISocketPipeline<THandler>
	{
		void AddHandler(THandler handler);

		Exception LastError { get; }
	}
}
