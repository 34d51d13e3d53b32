using System;

namespace Pritenor.Net
{
	/// <summary>
	/// The logging abstraction. Each level has overloads taking a plain message, a bool, or a
	/// condition delegate.
	/// </summary>
	public interface ILog
	{
		void SetLevel(LogLevel level, string message);

		void Verbose(string message);
		void Trace(string message);
		void Debug(string message);
		void Info(string message);
		void Warn(string message);
		void Error(string message);
		void Fatal(string message);

		/// <summary>
		/// The message is logged only when condition is true.
		/// </summary>
		void Verbose(bool condition, string message);
		void Trace(bool condition, string message);
		void Debug(bool condition, string message);
		void Info(bool condition, string message);
		void Warn(bool condition, string message);
		void Error(bool condition, string message);
		void Fatal(bool condition, string message);

		/// <summary>
		/// The delegate form lets the condition be evaluated only when it is needed.
		/// </summary>
		void Verbose(Func<bool> condition, string message);
		void Trace(Func<bool> condition, string message);
		void Debug(Func<bool> condition, string message);
		void Info(Func<bool> condition, string message);
		void Warn(Func<bool> condition, string message);
		void Error(Func<bool> condition, string message);
		void Fatal(Func<bool> condition, string message);

		LogLevel LogLevel { get; }

		/// <summary>
		/// True when messages at the given level would be written.
		/// </summary>
		bool IsEnabled(LogLevel level);

		/// <summary>
		/// Used to determine if Verbose is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsVerboseEnabled { get; }
		/// <summary>
		/// Used to determine if Trace is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsTraceEnabled { get; }

		/// <summary>
		/// Used to determine if Debug is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsDebugEnabled { get; }
		/// <summary>
		/// Used to determine if Info is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsInfoEnabled { get; }
		/// <summary>
		/// Used to determine if Warn is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsWarnEnabled { get; }
		/// <summary>
		/// Used to determine if Error is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsErrorEnabled { get; }
		/// <summary>
		/// Used to determine if Fatal is enabled allowing the user to do an expensive calculation.
		/// </summary>
		bool IsFatalEnabled { get; }

		/// <summary>
		/// Returns a logger for the given type or instance.
		/// </summary>
		ILog For(Type type);
		ILog For(object instance);
	}
}
