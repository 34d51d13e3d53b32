using System;
using System.Threading;

namespace Pritenor.Net
{
    /// <summary>
    /// 标示一个类，该类用于抽象日志记录操作。
    /// </summary>
    public abstract class AbstractLog : ILog
    {
        /// <summary>
        /// 初始化 <see cref="AbstractLog"/> 类的新实例。
        /// </summary>
        protected AbstractLog()
        {
            // Starting at Verbose means every level passes IsEnabled until LogLevel is changed.
            LogLevel = LogLevel.Verbose;
        }

        /// <summary>
        /// 获取已为此实例启用的日志级别。
        /// </summary>
        public LogLevel LogLevel { get; protected set; }

        /// <summary>
        /// 根据一个布尔表达式确定是否启用了某个日志级别。
        /// </summary>
        /// <param name="level">要检查的日志级别。</param>
        public virtual bool IsEnabled(LogLevel level)
        {
            // A level is enabled when it is at or above the configured threshold. For example,
            // with LogLevel at Warn, IsEnabled(Error) is true and IsEnabled(Info) is false.
            return this.LogLevel <= level;
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“详细”级别。
        /// </summary>
        public virtual bool IsVerboseEnabled
        {
            // Each IsXxxEnabled check compares against the next level up. For example, with
            // LogLevel at Info, IsDebugEnabled is false because Info is not below Info.
            get { return this.LogLevel < LogLevel.Trace; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“跟踪”级别。
        /// </summary>
        public virtual bool IsTraceEnabled
        {
            get { return this.LogLevel < LogLevel.Debug; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“调试”级别。
        /// </summary>
        public virtual bool IsDebugEnabled
        {
            get { return this.LogLevel < LogLevel.Info; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“信息”级别。
        /// </summary>
        public virtual bool IsInfoEnabled
        {
            get { return this.LogLevel < LogLevel.Warn; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“警告”级别。
        /// </summary>
        public virtual bool IsWarnEnabled
        {
            get { return this.LogLevel < LogLevel.Error; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“错误”级别。
        /// </summary>
        public virtual bool IsErrorEnabled
        {
            get { return this.LogLevel < LogLevel.Fatal; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“致命”级别。
        /// </summary>
        public virtual bool IsFatalEnabled
        {
            // Fatal is always enabled on this logger, whatever the configured level.
            get { return true; }
        }

        /// <summary>
        /// 使用指定的日志级别记录日志。
        /// </summary>
        /// <param name="level">要检查的日志级别。</param>
        /// <param name="message">要记录的消息。</param>
        public void SetLevel(LogLevel level, string message)
        {
            // A level outside the listed cases logs nothing. Despite its name, this method writes
            // a message rather than changing LogLevel.
            switch (level)
            {
                case LogLevel.Verbose:
                    Verbose(message);
                    break;

                case LogLevel.Trace:
                    Trace(message);
                    break;

                case LogLevel.Debug:
                    Debug(message);
                    break;

                case LogLevel.Info:
                    Info(message);
                    break;

                case LogLevel.Warn:
                    Warn(message);
                    break;

                case LogLevel.Error:
                    Error(message);
                    break;

                case LogLevel.Fatal:
                    Fatal(message);
                    break;
            }
        }

        /// <summary>
        /// 记录详细消息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Verbose(string message);

        /// <summary>
        /// 记录跟踪消息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Trace(string message);

        /// <summary>
        /// 记录调试消息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Debug(string message);

        /// <summary>
        /// 记录警告消息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Warn(string message);

        /// <summary>
        /// 记录信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Info(string message);

        /// <summary>
        /// 记录错误。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Error(string message);

        /// <summary>
        ///  记录致命错误。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public abstract void Fatal(string message);

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Verbose(bool condition, string message)
        {
            if (!condition)
                return;

            Verbose(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Trace(bool condition, string message)
        {
            if (!condition)
                return;

            Trace(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Debug(bool condition, string message)
        {
            if (!condition)
                return;

            Debug(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Info(bool condition, string message)
        {
            if (!condition)
                return;

            Info(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Warn(bool condition, string message)
        {
            if (!condition)
                return;

            Warn(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Error(bool condition, string message)
        {
            if (!condition)
                return;

            Error(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Fatal(bool condition, string message)
        {
            if (!condition)
                return;

            Fatal(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Verbose(Func<bool> condition, string message)
        {
            // The condition is evaluated exactly once, before the message is passed on. The
            // message string itself is already built by the caller.
            Verbose(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Trace(Func<bool> condition, string message)
        {
            Trace(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Debug(Func<bool> condition, string message)
        {
            Debug(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Info(Func<bool> condition, string message)
        {
            Info(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Warn(Func<bool> condition, string message)
        {
            Warn(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Error(Func<bool> condition, string message)
        {
            Error(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Fatal(Func<bool> condition, string message)
        {
            Fatal(condition(), message);
        }

        /// <summary>
        /// 为指定的类型创建日志记录器。
        /// </summary>
        /// <param name="type">其名称将用于为给定日志记录器标记记录项的类型。</param>
        public abstract ILog For(Type type);

        /// <summary>
        /// 为指定实例创建日志记录器。
        /// </summary>
        /// <param name="instance">要获取其类型的类实例，用作日志项中的标记的一部分。</param>
        public abstract ILog For(object instance);
    }

    /// <summary>
    /// 定义了控制台日志记录器类。
    /// </summary>
    public class ConsoleLog : AbstractLog
    {
        private Type logtype;

        public ConsoleLog(Type type)
        {
            logtype = type;
        }

        /// <summary>
        /// 记录一条详细消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Verbose(string message)
        {
            // Every write method checks its own level, so ConsoleLog filters even when callers
            // skip the IsXxxEnabled test.
            if (!IsVerboseEnabled)
                return;

            WriteLog(ConsoleColor.DarkGray, "VERBOSE", message);
        }
        private void WriteLog(ConsoleColor color, string level, string message)
        {
            // Output format: time, managed thread id, level tag, message. For example:
            // "14:03:07.125 [12] INFO - started".
            ColoredConsole.WriteLine(color, "{0} [{1}] {2} - {3}", Now(), Thread.CurrentThread.ManagedThreadId, level, message);
        }

        /// <summary>
        /// 记录一条跟踪消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Trace(string message)
        {
            if (!IsTraceEnabled)
                return;

            WriteLog(ConsoleColor.Gray, "TRACE", message);
        }

        /// <summary>
        /// 记录一条调试消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Debug(string message)
        {
            if (!IsDebugEnabled)
                return;

            WriteLog(ConsoleColor.Magenta, "DEBUG", message);
        }
        private static string Now()
        {
            // Local time with millisecond precision and no date part.
            return DateTime.Now.ToString("HH:mm:ss.fff");
        }

        /// <summary>
        /// 记录一条警告消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Warn(string message)
        {
            if (!IsWarnEnabled)
                return;

            WriteLog(ConsoleColor.Yellow, "WARNING", message);
        }

        /// <summary>
        /// 记录一条信息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Info(string message)
        {
            if (!IsInfoEnabled)
                return;

            WriteLog(ConsoleColor.White, "INFO", message);
        }

        /// <summary>
        /// 记录一条错误。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Error(string message)
        {
            if (!IsErrorEnabled)
                return;

            WriteLog(ConsoleColor.Red, "ERROR", message);
        }

        /// <summary>
        /// 记录一条致命错误。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public override void Fatal(string message)
        {
            if (!IsFatalEnabled)
                return;

            WriteLog(ConsoleColor.DarkRed, "FATAL", message);
        }

        /// <summary>
        /// Hides the base property to expose a public setter. Assignments through an AbstractLog or
        /// ILog reference cannot reach it.
        /// </summary>
        public new LogLevel LogLevel
        {
            get
            {
                return base.LogLevel;
            }
            set
            {
                base.LogLevel = value;
            }
        }

        public override ILog For(Type type)
        {
            // A child logger copies the current level once; changing this logger's level later
            // does not affect children already created.
            return new ConsoleLog(type) { LogLevel = this.LogLevel };
        }

        public override ILog For(object instance)
        {
            // Throws if instance is null, because GetType is called on it.
            return For(instance.GetType());
        }
    }

    /// <summary>
    /// 定义一个类，该类表示输出着色文本的控制台。
    /// </summary>
    public static class ColoredConsole
    {
        private static readonly object padlock = new object();

        /// <summary>
        /// 指定以何种着色方式向控制台写入一行数据。
        /// </summary>
        /// <param name="color">显示着色文本时所使用的颜色。</param>
        /// <param name="format">要向控制台输出的复合格式字符串。</param>
        /// <param name="arg">一个包含零个或多个要展开的格式的对象。</param>
        public static void WriteLine(ConsoleColor color, string format, params object[] arg)
        {
            // A single static lock serialises console writes across threads, so lines from
            // different loggers do not interleave.
            lock (padlock)
            {
                Console.ForegroundColor = color;
                Console.WriteLine(format, arg);
                Console.ResetColor();
            }
        }
    }

    /// <summary>
    /// 定义一个类，该类用于提供日志输出的支持。
    /// </summary>
    public static class Logger
    {
        private static ILog log;
        /// <summary>
        /// Replaces the global logger for all static Logger calls. Passing null reverts to the null
        /// logger.
        /// </summary>
        public static void Assign(ILog instance)
        {
            log = instance;
        }

        public static void AtLevel(LogLevel level, string message)
        {
            // Routes through the logger's SetLevel, which dispatches on the given level.
            CurrentLog().SetLevel(level, message);
        }

        /// <summary>
        /// 写入详细日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Verbose(string message)
        {
            CurrentLog().Verbose(message);
        }

        /// <summary>
        /// 写入跟踪日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Trace(string message)
        {
            CurrentLog().Trace(message);
        }

        /// <summary>
        /// 写入调试日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Debug(string message)
        {
            CurrentLog().Debug(message);
        }

        /// <summary>
        /// 写入一般日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Info(string message)
        {
            CurrentLog().Info(message);
        }

        /// <summary>
        /// 写入警告日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Warn(string message)
        {
            CurrentLog().Warn(message);
        }

        /// <summary>
        /// 写入错误日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Error(string message)
        {
            CurrentLog().Error(message);
        }

        /// <summary>
        /// 写入致命的错误日志信息。
        /// </summary>
        /// <param name="message">要记录的消息。</param>
        public static void Fatal(string message)
        {
            CurrentLog().Fatal(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Verbose(bool condition, string message)
        {
            if (!condition)
                return;

            Verbose(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Trace(bool condition, string message)
        {
            if (!condition)
                return;

            Trace(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Debug(bool condition, string message)
        {
            if (!condition)
                return;

            Debug(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Info(bool condition, string message)
        {
            if (!condition)
                return;

            Info(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Warn(bool condition, string message)
        {
            if (!condition)
                return;

            Warn(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Error(bool condition, string message)
        {
            if (!condition)
                return;

            Error(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Fatal(bool condition, string message)
        {
            if (!condition)
                return;

            Fatal(message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Verbose(Func<bool> condition, string message)
        {
            Verbose(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Trace(Func<bool> condition, string message)
        {
            Trace(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Debug(Func<bool> condition, string message)
        {
            Debug(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Info(Func<bool> condition, string message)
        {
            Info(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Warn(Func<bool> condition, string message)
        {
            Warn(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Error(Func<bool> condition, string message)
        {
            Error(condition(), message);
        }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public static void Fatal(Func<bool> condition, string message)
        {
            Fatal(condition(), message);
        }

        /// <summary>
        /// 为指定的类型创建日志记录器。
        /// </summary>
        /// <param name="type">其名称将用于为给定日志记录器标记记录项的类型。</param>
        public static ILog For(Type type)
        {
            return CurrentLog().For(type);
        }

        /// <summary>
        /// 判断当前实例是否启用了“详细”级别
        /// </summary>
        public static bool IsVerboseEnabled
        {
            get { return CurrentLog().IsVerboseEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“跟踪”级别
        /// </summary>
        public static bool IsTraceEnabled
        {
            get { return CurrentLog().IsTraceEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“调试”级别
        /// </summary>
        public static bool IsDebugEnabled
        {
            get { return CurrentLog().IsDebugEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“信息”级别
        /// </summary>
        public static bool IsInfoEnabled
        {
            get { return CurrentLog().IsInfoEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“警告”级别
        /// </summary>
        public static bool IsWarnEnabled
        {
            get { return CurrentLog().IsWarnEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“错误”级别
        /// </summary>
        public static bool IsErrorEnabled
        {
            get { return CurrentLog().IsErrorEnabled; }
        }

        /// <summary>
        /// 判断当前实例是否启用了“致命错误”级别
        /// </summary>
        public static bool IsFatalEnabled
        {
            get { return CurrentLog().IsFatalEnabled; }
        }

        /// <summary>
        /// 为指定实例创建日志记录器。
        /// </summary>
        /// <param name="instance">要获取其类型的类实例，用作日志项中的标记的一部分。</param>
        public static ILog For(object instance)
        {
            return CurrentLog().For(instance);
        }

        /// <summary>
        /// 获取当前的 <see cref="Pritenor.Net.ILog"/>，若未指定则返回空日志记录器。
        /// </summary>
        private static ILog CurrentLog()
        {
            // Read on every call, so a logger assigned later takes effect immediately. Callers
            // never see null.
            return log ?? NullLog.Instance;
        }
    }

    #region NullLog

    /// <summary>
    /// 标示一个类，该类表示空日志记录器，使用单键模式创建。
    /// </summary>
    internal class NullLog : ILog
    {
        /// <summary>
        /// 获取空日志记录器的实例，只允许存在一个日志记录器实例。
        /// </summary>
        public static ILog Instance = new NullLog();

        /// <summary>
        /// 初始化 <see cref="NullLog"/> 类的新实例。
        /// </summary>
        private NullLog()
        { }

        /// <summary>
        /// 使用指定的日志级别记录日志。
        /// </summary>
        /// <param name="level">要检查的日志级别。</param>
        /// <param name="message">要记录的消息。</param>
        public void SetLevel(LogLevel level, string message)
        { }

        /// <summary>
        /// 记录一条详细消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Verbose(string message)
        { }

        /// <summary>
        /// 记录一条跟踪消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Trace(string message)
        { }

        /// <summary>
        /// 记录一条调试消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Debug(string message)
        { }

        /// <summary>
        /// 记录一条信息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Info(string message)
        { }

        /// <summary>
        /// 记录一条警告消息。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Warn(string message)
        { }

        /// <summary>
        /// 记录一条错误。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Error(string message)
        { }

        /// <summary>
        /// 记录一条致命错误。
        /// </summary>
        /// <param name="message">需要记录的消息。</param>
        public void Fatal(string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Verbose(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Trace(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Debug(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Info(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Warn(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Error(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Fatal(bool condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录详细消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Verbose(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录跟踪消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Trace(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录调试消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Debug(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Info(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录警告消息。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Warn(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Error(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 使用指定的条件表达式，记录致命错误。
        /// </summary>
        /// <param name="condition">要检查的日志消息的条件。</param>
        /// <param name="message">要记录的消息。</param>
        public void Fatal(Func<bool> condition, string message)
        { }

        /// <summary>
        /// 获取已为此实例启用的日志级别。
        /// </summary>
        public LogLevel LogLevel
        {
            // Reports the highest level, yet every IsXxxEnabled below returns false, including
            // Fatal, so nothing is ever written.
            get { return LogLevel.Fatal; }
        }

        /// <summary>
        /// 根据一个布尔表达式确定是否启用了某个日志级别。
        /// </summary>
        /// <param name="level">要检查的日志级别。</param>
        public bool IsEnabled(LogLevel level)
        {
            // Always false, so callers that guard their work with IsEnabled skip formatting
            // entirely.
            return false;
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“详细”级别。
        /// </summary>
        public bool IsVerboseEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“跟踪”级别。
        /// </summary>
        public bool IsTraceEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“调试”级别。
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“信息”级别。
        /// </summary>
        public bool IsInfoEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“警告”级别。
        /// </summary>
        public bool IsWarnEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“错误”级别。
        /// </summary>
        public bool IsErrorEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 获取一个值，用于判断当前实例是否启用了“致命错误”级别。
        /// </summary>
        public bool IsFatalEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 为指定的类型创建日志记录器。
        /// </summary>
        /// <param name="type">其名称将用于为给定日志记录器标记记录项的类型。</param>
        public ILog For(Type type)
        {
            // Returns the singleton itself, so loggers derived from a null logger stay silent.
            return this;
        }

        /// <summary>
        /// 为指定实例创建日志记录器。
        /// </summary>
        /// <param name="instance">要获取其类型的类实例，用作日志项中的标记的一部分。</param>
        public ILog For(object instance)
        {
            return this;
        }
    }

    #endregion
}
