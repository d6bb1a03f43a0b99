/*
 * Public static entry points for logging. Each method forwards its arguments unchanged to the
 * matching protected BaseLogSystem formatter, which adds the timestamp, optional tag and level and
 * sends the line to the output sinks. The T variants take a module tag that is written as "[tag]"
 * and registered for the viewer's module tabs. Overloads without args pass none, so their text is
 * not run through string.Format and braces in it are kept.
 */
using System;
using UnityEngine;
using com.Log.plugin;

namespace com.Log.plugin.log
{
    /// <summary>
    /// Derives from BaseLogSystem to reach its protected statics; the first call touches a
    /// BaseLogSystem static member, which runs its static constructor and opens the log file.
    /// </summary>
    public class LogSystem : BaseLogSystem
    {
        //! 输出Debug信息
        public static void Debug(string format, params object[] args)
        {
            internal_Debug(format, args);
        }
        //! 输出Info信息
        public static void Info(string format, params object[] args)
        {
            internal_Info(format, args);
        }
        //! 输出Warn信息
        public static void Warn(string format, params object[] args)
        {
            internal_Warn(format, args);
        }
        //! 输出Error信息
        public static void Error(string format, params object[] args)
        {
            internal_Error(format, args);
        }
        //! 输出Error信息
        public static void Error(string format, Exception ex, params object[] args)
        {
            // args is passed as the array itself, so it binds to the overload taking the exception
            // and is used for formatting rather than appended as extra objects.
            internal_Error(format, ex, args);
        }

        /// <summary>
        /// Writes an "[Assert]" entry only when check is false.
        /// </summary>
        public static void Assert(bool check, string format, params object[] args)
        {
            internal_Assert(check, format, args);
        }
        //! 输出Debug信息
        public static void Debug(string format)
        {
            internal_Debug(format);
        }
        //! 输出Info信息
        public static void Info(string format)
        {
            internal_Info(format);
        }
        //! 输出Warn信息
        public static void Warn(string format)
        {
            internal_Warn(format);
        }
        //! 输出Error信息
        public static void Error(string formats)
        {
            internal_Error(formats);
        }
        //! 输出Error信息
        public static void Error(string format, Exception ex)
        {
            internal_Error(format, ex);
        }

        public static void Assert(bool check, string format)
        {
            internal_Assert(check, format);
        }

        //! 输出============Debug信息
        public static void DebugT(string tagName,string format, params object[] args)
        {
            internal_DebugT(tagName,format, args);
        }
        //! 输出===============Info信息
        public static void InfoT(string tagName,string format, params object[] args)
        {
            internal_InfoT(tagName,format, args);
        }
        //! 输出===============Warn信息
        public static void WarnT(string tagName, string format, params object[] args)
        {
            internal_WarnT(tagName,format, args);
        }
        //! 输出============Error信息
        public static void ErrorT(string tagName, string format, params object[] args)
        {
            internal_ErrorT(tagName,format, args);
        }
        //! 输出============Error信息
        public static void ErrorT(string tagName, string format, Exception ex, params object[] args)
        {
            internal_ErrorT(tagName, format, ex, args);
        }

        /// <summary>
        /// The tag is registered only when check is false.
        /// </summary>
        public static void AssertT(string tagName, bool check, string format, params object[] args)
        {
            internal_AssertT(tagName, check,format, args);
        }
        //! 输出==============Debug信息
        public static void DebugT(string tagName, string format)
        {
            internal_DebugT(tagName, format);
        }
        //! 输出=================Info信息
        public static void InfoT(string tagName, string format)
        {
            internal_InfoT(tagName, format);
        }
        //! 输出=================Warn信息
        public static void WarnT(string tagName, string format)
        {
            internal_WarnT(tagName, format);
        }
        //! 输出===================Error信息
        public static void ErrorT(string tagName, string format)
        {
            internal_ErrorT(tagName, format);
        }
        //! 输出=====================Error信息
        public static void ErrorT(string tagName, string format, Exception ex)
        {
            internal_ErrorT(tagName, format, ex);
        }

        public static void AssertT(string tagName, bool check, string format)
        {
            internal_AssertT(tagName, check, format);
        }

        /// <summary>
        /// Turns the file sink on or off at run time; the file stays open and only the writing
        /// stops.
        /// </summary>
        public static void FileLogFlag(bool bLog) {

            LogSystem.EnableFileLog(bLog);
        }

        /// <summary>
        /// Affects only the console sink; the buffer and the file are unaffected.
        /// </summary>
        public static void ConsoleLogFlag(bool bLog)
        {

            LogSystem.EnableConsoleLog(bLog);
        }
    }
}
