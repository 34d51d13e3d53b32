namespace Pritenor.Net
{
	/// <summary>
	/// Higher values are more severe.
	/// </summary>
	public enum LogLevel
	{
		Verbose = 1,
		Trace = 2,
		Debug = 3,
		Info = 4,
		Warn = 5,
		Error = 6,
		Fatal = 7,

		/// <summary>
		/// LogLevel.Verbose.
		/// </summary>
		All = Verbose,

		/// <summary>
		/// LogLevel.Fatal.
		/// </summary>
		Off = Fatal,

		/// <summary>
		/// LogLevel.Fatal.
		/// </summary>
		None = Off
	}
}
