/*
 * Formats log lines as a timestamp, an optional "[tag]" and a bracketed level, then passes each
 * one through a single output delegate to up to three sinks: an in-memory buffer for the on-screen
 * viewer, a per-run text file and the Unity console. A bit mask, the file and console switches and
 * PrintLog decide which sinks receive a line. The static constructor installs the default handler
 * and opens the file before any logging happens. Tags seen in tagged calls are collected for the
 * viewer through ModelName. A message equal to the one just before it is dropped.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections;

namespace com.Log.plugin
{
    /// <summary>
    /// The level chooses which Unity console call the output handler makes, and which bracketed tag
    /// the viewer's level tabs look for; it does not gate output by itself.
    /// </summary>
    public enum Log_Type
    {
        LT_Debug,
        LT_Info,
        LT_Warn,
        LT_Error,
        LT_Assert,
    }

    //! Log的输出处理
    public delegate void LogSystemOutputDelegation(Log_Type type, string msg, Exception exception = null);

    /// <summary>
    /// All state and members are static; LogSystem derives from it to expose the protected
    /// formatters publicly.
    /// </summary>
    public class BaseLogSystem
    {
        /// <summary>
        /// Bit mask of Log_Flag values read by CheckFlag; the Debug preset sets every bit, so each
        /// flag check passes while it holds that value, whereas Release (EnableLog | FileLog = 5)
        /// would turn off the buffer and console.
        /// </summary>
        static private int flag = (int)Log_Flag.Debug;

        /// <summary>
        /// Once the buffer passes VisualLogMaxLen characters, VisualLogMaxLen - VisualLogMinLen
        /// characters are cut from its start: 8200 characters lose 6144 and keep 2056.
        /// </summary>
        static int VisualLogMaxLen = 8192;	//可视化日志的大小
        static int VisualLogMinLen = 2048;	//可视化日志的大小
        /// <summary>
        /// Runtime switches checked alongside the flag mask; the viewer's toggles set them through
        /// LogSystem.
        /// </summary>
        static internal bool bEnableFileLog = true;
        static internal bool bEnableConsoleLog = true;

        /// <summary>
        /// Opened once in the static constructor and kept open in append mode; null when opening
        /// failed, which leaves file output off without affecting the other sinks.
        /// </summary>
        static StreamWriter streamWriter = null;

        /// <summary>
        /// When false, only error-level entries reach the console, and the viewer's All tab shows
        /// nothing.
        /// </summary>
        static public bool PrintLog = true;

        /// <summary>
        /// Private and assigned nowhere else in the class, so the console gate rests on the other
        /// two conditions.
        /// </summary>
        static private bool IsEditor = true;
        //! Log的输出处理
        static private LogSystemOutputDelegation OnOutput = null;

        static String StrLogPath = null;

        /// <summary>
        /// Text for the on-screen viewer, one entry per '\n'-terminated line; public so IDebug can
        /// split and filter it.
        /// </summary>
        static public StringBuilder StrLogInfo = new StringBuilder();

        public static void EnableFileLog(bool bEnable)
        {
            bEnableFileLog = bEnable;
        }

        public static void EnableConsoleLog(bool bEnable)
        {
            bEnableConsoleLog = bEnable;
        }

        //! 检测标记
        static bool CheckFlag(int f)
        {
            // True only when every bit of f is also set in flag: with flag = 5, CheckFlag(2) gives
            // 5 & 2 = 0, which is not 2, so false.
            return ((f & flag) == f);
        }

        //! 检测可视化Log的长度
        static void CheckVisualLogLen()
        {
            if (!CheckFlag((int)Log_Flag.AutoClearVisualLog))
            {
                return;
            }

            if (StrLogInfo.Length > VisualLogMaxLen)
            {
                // The cut counts characters, not lines, so the first line left may start partway
                // through an entry.
                StrLogInfo.Remove(0, VisualLogMaxLen - VisualLogMinLen);
                Debug.Log("Clear Visual Log.");
            }
        }

        //! 获取当前的时间，格式化成:"[2012-12-12 21:28:47:4321]"
        static string GetCurDateTime()
        {
            // ffff gives ten-thousandths of a second; the pattern holds no braces, so putting it
            // in front of a format string does not shift its placeholders.
            return System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss:ffff]");
        }

        /// <summary>
        /// Module tags in order of first use, with no repeats or empty names; filled by
        /// __StoreModelName.
        /// </summary>
        static private ArrayList StrModelName = new ArrayList();


        /// <summary>
        /// Returns "All" followed by each stored tag, e.g. tags Net and UI give {"All","Net","UI"},
        /// and no tags give {"All"}. The last '\n' is removed before splitting so the array has no
        /// empty final entry.
        /// </summary>
        static public string[] ModelName()
        {
        
            StringBuilder names = new StringBuilder();
            names.Append("All");
            names.Append("\n");
            for (int i = 0; i < StrModelName.Count; i++)
            {
                names.Append(StrModelName[i]);
                names.Append("\n");
            }
            names.Remove(names.Length - 1,1);
            return names.ToString().Split('\n');
        }

        /// <summary>
        /// Text of the previous message. Because every message starts with a timestamp down to
        /// ten-thousandths of a second, only a repeat within the same tick matches it.
        /// </summary>
        static string LastMsg = "";

        //! 默认的输入处理
        static private void LogSystemOutputDelegationFun(Log_Type type, string msg, Exception exception = null)
        {
            if (!CheckFlag((int)Log_Flag.EnableLog))
            {
                return;
            }

            if (LastMsg.Equals(msg))
            {
                return;
            }
            // Recorded before the PrintLog test, so a message suppressed there still blocks an
            // identical next one.
            LastMsg = msg;

            // When PrintLog is false only errors reach the console, if the console is enabled, and
            // nothing goes to the buffer or the file.
            if (PrintLog) 
            {
                //写入到可视化的Log文件
                if (CheckFlag((int)Log_Flag.VisualLog))
                {
                    StrLogInfo.Append(msg);
                    StrLogInfo.Append("\n");
                    // Exception text follows on lines of its own with no tag or level, so the
                    // viewer's level and module filters leave it out.
                    if (exception != null)
                    {
                        StrLogInfo.Append(exception.ToString());
                        StrLogInfo.Append("\n");
                    }

                    CheckVisualLogLen();
                }

                //写入到Log文件
                if (bEnableFileLog && CheckFlag((int)Log_Flag.FileLog) && streamWriter != null)
                {
                    streamWriter.Write(msg);
                    streamWriter.Write("\r\n");

                    if (exception != null)
                    {
                        streamWriter.Write(exception.ToString());
                        streamWriter.Write("\r\n");
                    }

                    // Flushed after every message so the file holds each entry even if the writer
                    // is never closed.
                    streamWriter.Flush();
                }

                //写入亲到控制台
                if (bEnableConsoleLog && CheckFlag((int)Log_Flag.ConsoleLog) && IsEditor)
                {
                    // Assert, Info and Debug all go to Debug.Log; an error carrying an exception
                    // prints the exception through LogException instead of the message text.
                    switch (type)
                    {
                        case Log_Type.LT_Error:
                            {
                                if (exception != null)
                                {
                                    Debug.LogException(exception);
                                }
                                else
                                {
                                    Debug.LogError(msg);
                                }
                            }
                            break;
                        case Log_Type.LT_Warn:
                            Debug.LogWarning(msg);
                            break;
                        default:
                            Debug.Log(msg);
                            break;
                    }
                }
            }
            else  //发布环境下查打logError
            {
                if (bEnableConsoleLog && CheckFlag((int)Log_Flag.ConsoleLog) && IsEditor)
                {
                   if(type == Log_Type.LT_Error)
                    {
                        if (exception != null)
                        {
                            Debug.LogException(exception);
                        }
                        else
                        {
                            Debug.LogError(msg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the first use of any static member, so the first log call opens the file.
        /// Any exception while building the path or opening the file leaves streamWriter null, and
        /// logging carries on without a file.
        /// </summary>
        static BaseLogSystem()
        {
            OnOutput = LogSystemOutputDelegationFun;

            try
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // On iOS this drops the last five characters of persistentDataPath and then
                    // everything from the last remaining '/', and the file goes in a Documents
                    // folder under what is left.
                    string strPath = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
                    strPath = strPath.Substring(0, strPath.LastIndexOf('/'));
                    // ToFileTime gives the current time as a count of 100-nanosecond intervals
                    // since 1601 UTC, so the file name is that number followed by Log.txt.
                    StrLogPath = Path.Combine(Path.Combine(strPath, "Documents"),
                        string.Format("{0}{1}", System.DateTime.Now.ToFileTime(), "Log.txt"));
                }
                else
                {
                    // The file goes inside persistentDataPath; the FileTime number makes each
                    // run's file distinct.
                    StrLogPath = Path.Combine(Application.persistentDataPath, string.Format("{0}{1}", System.DateTime.Now.ToFileTime(), "Log.txt"));
                }

                // Creates an empty file and closes the handle at once so that AppendText can open
                // it.
                if (!File.Exists(StrLogPath))
                    File.Create(StrLogPath).Close();
                streamWriter = File.AppendText(StrLogPath);
            }
            catch (Exception)
            {
                streamWriter = null;
            }

        }

        //! 输出Debug信息
        protected static void internal_Debug(string format, params object[] args)
        {
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + "[Debug]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + "[Debug]:" + format, args);
            }
            Output(Log_Type.LT_Debug, msg);
        }

        //! 输出Info信息
        protected static void internal_Info(string format, params object[] args)
        {
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + "[Info]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + "[Info]:" + format, args);
            }
            Output(Log_Type.LT_Info, msg);
        }

        //! 输出Warn信息
        protected static void internal_Warn(string format, params object[] args)
        {
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + "[Warn]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + "[Warn]:" + format, args);
            }
            Output(Log_Type.LT_Warn, msg);
        }


        //! 输出Error信息
        protected static void internal_Error(string format, params object[] args)
        {
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + "[Error]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + "[Error]:" + format, args);
            }

            Output(Log_Type.LT_Error, msg);
        }

        //! 输出Error信息
        protected static void internal_Error(string format, Exception ex, params object[] args)
        {
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + "[Error]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + "[Error]:" + format, args);
            }

            Output(Log_Type.LT_Error, msg, ex);
        }
        //! 输出Assert信息
        protected static void internal_Assert(bool check, string format, params object[] args)
        {
            if (!check)
            {
                string msg = "";
                if (args == null || args.Length == 0)
                {
                    msg = GetCurDateTime() + "[Assert]:" + format;
                }
                else
                {
                    msg = string.Format(GetCurDateTime() + "[Assert]:" + format, args);
                }

                Output(Log_Type.LT_Assert, msg);
            }
        }

        //! 输出=============Debug信息
        protected static void internal_DebugT(string tagName,string format, params object[] args)
        {
            __StoreModelName(tagName);

            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Debug]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Debug]:" + format, args);
            }
            Output(Log_Type.LT_Debug, msg);
        }
        //! 输出================Info信息
        protected static void internal_InfoT(string tagName, string format, params object[] args)
        {
            __StoreModelName(tagName);
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Info]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Info]:" + format, args);
            }
            Output(Log_Type.LT_Info, msg);
        }
        //! 输出======================Warn信息
        protected static void internal_WarnT(string tagName, string format, params object[] args)
        {
            __StoreModelName(tagName);

            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Warn]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Warn]:" + format, args);
            }
            Output(Log_Type.LT_Warn, msg);
        }
        //! 输出==========================Error信息
        protected static void internal_ErrorT(string tagName, string format, params object[] args)
        {
            __StoreModelName(tagName);
            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Error]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Error]:" + format, args);
            }

            Output(Log_Type.LT_Error, msg);
        }
        //! 输出=========================Error信息
        protected static void internal_ErrorT(string tagName, string format, Exception ex, params object[] args)
        {
            __StoreModelName(tagName);

            string msg = "";
            if (args == null || args.Length == 0)
            {
                msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Error]:" + format;
            }
            else
            {
                msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Error]:" + format, args);
            }

            Output(Log_Type.LT_Error, msg, ex);
        }
        //! 输出=============================Assert信息
        protected static void internal_AssertT(string tagName, bool check, string format, params object[] args)
        {
            if (!check)
            {
                // The tag is registered only when the assert fails, unlike the overload below that
                // takes modelName.
                __StoreModelName(tagName);
                string msg = "";
                if (args == null || args.Length == 0)
                {
                    msg = GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]")+ "[Assert]:" + format;
                }
                else
                {
                    msg = string.Format(GetCurDateTime() + (tagName == "" ? "" : "[" + tagName + "]") + "[Assert]:" + format, args);
                }

                Output(Log_Type.LT_Assert, msg);
            }
        }

        //! 输出Error信息
        protected static void internal_Error(string format, Exception ex,string modelName="")
        {
            __StoreModelName(modelName);
            string modelTag = modelName == "" ? "" : "[" + modelName + "]";
            string msg = GetCurDateTime() + modelTag + "[Error]:" + format;
         
            Output(Log_Type.LT_Error, msg, ex);
        }
        //! 输出Assert信息
        protected static void internal_Assert(bool check, string format,string modelName = "")
        {
            // Registers the tag before testing check, so an assert that passes still adds its
            // module tab.
            __StoreModelName(modelName);
            if (!check)
            {
                string modelTag = modelName == "" ? "" : "[" + modelName + "]";
                string msg = GetCurDateTime() + modelTag + "[Assert]:" + format ;
                Output(Log_Type.LT_Assert, msg);
            }
        }

        /// <summary>
        /// Single-bit values combined into two presets: Debug is 31 (all five bits) and Release is
        /// 5 (EnableLog and FileLog).
        /// </summary>
        private enum Log_Flag
        {
            EnableLog = 1,        	// 是否打开Log
            VisualLog = 1 << 1,   	// 是否可视化Log
            FileLog = 1 << 2,     	// 是否记录到文件 
            ConsoleLog = 1 << 3,	// 是否在控制台显示
            AutoClearVisualLog = 1 << 4,	// 自动清楚可视化Log
            Debug = EnableLog | VisualLog | FileLog | ConsoleLog | AutoClearVisualLog,
            Release = EnableLog | FileLog,
        }


        //! Log的输出到控制台或文件
        private static void Output(Log_Type type, string msg, Exception exception = null)
        {
            if (OnOutput != null)
            {
                OnOutput(type, msg, exception);
            }
        }


        /// <summary>
        /// Ignores empty names and repeats; ArrayList.Contains compares with string equality, so
        /// tags differing only in case are kept apart.
        /// </summary>
        private static void __StoreModelName(string name)
        {
            if(name != "")
            {
                if (!StrModelName.Contains(name))
                {
                    StrModelName.Add(name);
                }
            }
            
        }

    }
}
